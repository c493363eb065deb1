/*
 * Locks or unlocks the mouse cursor through the global Screen.lockCursor, so the target is ignored
 * and there are no children to toggle.
 */
using UnityEngine;
	
[AddComponentMenu("ESE Triggers/Lock Cursor")]
public class LockCursorTriggerToggle : TriggerToggle
{
	protected override bool GetCurrent(GameObject target)
	{
		return Screen.lockCursor;
	}
	
	protected override void SetCurrent(GameObject target, bool current)
	{
		Screen.lockCursor = current;
	}

	protected override void ToggleChildren(GameObject target, bool current)
	{
	}
}
