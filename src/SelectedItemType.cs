/*
 * Selectable item kinds; TriggerItemSelect passes one to PlayerStatusManager.selectItem.
 */
using UnityEngine;

public enum SelectedItemType
{
	None,
	freeFormGrapple,
	Compass,
	karmaBomb,	
	universalRemote,
}
