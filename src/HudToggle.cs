/*
 * Shows or hides the HUD through the GameGUI singleton, regardless of the target. Without the
 * singleton, the HUD reads as hidden and setting it does nothing.
 */
using UnityEngine;
	
[AddComponentMenu("ESE Triggers/Hud Toggle")]
public class HudToggle : TriggerToggle
{
	protected override bool GetCurrent(GameObject target)
	{
        GameGUI gui = GameGUI.Instance;

		return (gui && gui.EnableGUI);
	}
	
	protected override void SetCurrent(GameObject target, bool current)
	{
        GameGUI gui = GameGUI.Instance;

		if (gui)
		{
			gui.EnableGUI = current;
		}
	}
	
	protected override void ToggleChildren(GameObject target, bool current)
	{
	}
}
