/*
 * Contract with one hook, UpdateAfterMovement, taking and returning nothing.
 */
using UnityEngine;

public interface IAfterMovement {
	void UpdateAfterMovement();
}
