/*
 * Two-value side choice for an icon, Left or Right.
 */
using UnityEngine;

public enum IconSide {
	Left,
	Right,
}
