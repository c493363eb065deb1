/*
 * Spawn options covering position, rotation, both, or neither.
 */
using UnityEngine;

public enum SpawnType {
	Position,
	Rotation,
	Both,
	None,
}
