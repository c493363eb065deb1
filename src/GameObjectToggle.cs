/*
 * Toggles a target GameObject's own active flag; the children path sets the whole hierarchy active
 * or inactive recursively.
 */
using UnityEngine;
	
[AddComponentMenu("ESE Triggers/Game Object Toggle")]
public class GameObjectToggle : TriggerToggle
{
	protected override bool GetCurrent(GameObject target)
	{
		// A null or destroyed target reads as inactive.
		return (target && target.active);
	}
	
	protected override void SetCurrent(GameObject target, bool current)

	{
		if (target)
		{
			target.active = current;
		}
	}
	
	protected override void ToggleChildren(GameObject target, bool current)
	{
		if (target)
		{
			target.SetActiveRecursively(current);
		}
	}
}
