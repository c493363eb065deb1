/*
 * Item kinds: booty, three health variants, regeneration, speed, and None.
 */
using UnityEngine;

public enum ItemType {
	Booty,
	SmallHealth,
	MediumHealth,
	HealthContainer,
	RegenerationContainer,
	Speed,
	None,
}
