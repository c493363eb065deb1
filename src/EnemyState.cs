/*
 * Names six enemy behaviour states, from Spawning through to Blocking.
 */
using UnityEngine;

public enum EnemyState {
	Spawning,
	Seeking,
	Following,
	Attacking,
	GotHit,
	Blocking,
}
