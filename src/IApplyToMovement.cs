/*
 * Contract whose single Movement method returns a Vector3.
 */
using UnityEngine;

public interface IApplyToMovement {
	Vector3 Movement();
}
