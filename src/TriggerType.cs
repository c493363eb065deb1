using UnityEngine;

/// <summary>
/// Unity stores enums as ints; inserting a member shifts later serialized values.
/// </summary>
public enum TriggerType {
	Startup,
	OnTriggerEnter,
	Counter,
	Trigger,
	OnTriggerExit,
	OnDisable,
	InputPress,
	ApplyDamage,
	ContinousLoop,
	OnTriggerStay,
	ApplyExplosionDamage,
	ApplyFallingDamage,
	ApplyMeleeDamage,
}
