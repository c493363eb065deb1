/*
 * Damage categories; TriggerHurt sends a message for the last three and nothing for All.
 */
using UnityEngine;

public enum DamageType {
	All,
	Explosion,
	Melee,
	Falling,
}
