/*
 * Enables or disables rendering of a target through its Renderer, or through every Renderer in its
 * hierarchy.
 */
using UnityEngine;
	
[AddComponentMenu("ESE Triggers/Render Toggle")]
public class RenderToggle : TriggerToggle
{
	protected override bool GetCurrent(GameObject target)
	{
		if (target)
		{
			Renderer renderer = target.renderer;

			if (renderer)
			{
				return renderer.enabled;
			}
		}
		
		// A null target, or one without a Renderer, reads as not rendering.
		return false;
	}
	
	protected override void SetCurrent(GameObject target, bool current)
	{
		if (target)
		{
			Renderer renderer = target.renderer;

			if (renderer)
			{
				renderer.enabled = current;
			}
		}
	}
	
	protected override void ToggleChildren(GameObject target, bool current)
	{
		if (target)
		{
			// Includes the target's own Renderer as well as those of its descendants.
			Renderer[] renderers = target.GetComponentsInChildren<Renderer>();

			foreach (Renderer renderer in renderers)
			{
				renderer.enabled = current;
			}
		}
	}
}
