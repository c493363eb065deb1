/*
 * Toggle modes; TriggerToggle forces On or Off, or flips the current state for Toggle.
 */
using UnityEngine;

public enum ToggleType {
	On,
	Off,
	Toggle,
}
