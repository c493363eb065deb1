 /*
  * Toggles the EnableGUI flag of one kind of GUI component, chosen by guiTypeToEnable, either on a
  * trigger target or within its hierarchy. The two lookup methods map each GUIType to its
  * component class. The get, set and children overrides all use those lookups and log a warning
  * when no matching component is found.
  */
 using UnityEngine;
	
[AddComponentMenu("ESE Triggers/GUI Trigger Toggle")]
public class GUITriggerToggle : TriggerToggle
{
	/// <summary>
	/// With None the lookup is skipped entirely, so every get, set and children call logs the
	/// missing-GUI warning, and get returns false.
	/// </summary>
	public GUIType guiTypeToEnable;

	protected override bool GetCurrent(GameObject target)
	{
		IGameGUI gui = null;

		if (guiTypeToEnable != GUIType.None)
		{
			gui = GetGuiFromGameObjectByType(target, guiTypeToEnable);
		}

		if (gui != null)
		{
			return gui.EnableGUI;
		}
		else
		{
			Debug.LogWarning("The GameObject you tried to find the gui on didnt have it attached");
		}

		// Reached both when the component is missing and when None is selected.
		return false;
	}
	
	protected override void SetCurrent(GameObject target, bool current)
	{
		IGameGUI gui = null;
		
		if (guiTypeToEnable != GUIType.None)
		{
			gui = GetGuiFromGameObjectByType(target, guiTypeToEnable);
		}

		if (gui != null)
		{
			gui.EnableGUI = current;
		}
		else
		{
			Debug.LogWarning("The GameObject you tried to find the gui on didnt have it attached");
		}
	}

	/// <summary>
	/// Returns null for a null or destroyed target, and for any type without a case, such as None.
	/// </summary>
	public IGameGUI GetGuiFromGameObjectByType(GameObject target, GUIType type)
	{
		IGameGUI output = null;

		if (target)
		{
			switch (type)
			{
				case GUIType.Dialog:
					output = target.GetComponent<DialogGUI>();
					break;
				case GUIType.ExitSplashMenu:
					output = target.GetComponent<ExitSplashGUI>();
					break;
				case GUIType.FullScreen:
					output = target.GetComponent<FullScreenBackgroundGUI>();
					break;
				case GUIType.Hud:
					output = target.GetComponent<GameGUI>();
					break;
				case GUIType.MainMenu:
					output = target.GetComponent<MainMenuGUI>();
					break;
				case GUIType.OptionsMenu:
					output = target.GetComponent<OptionsGUI>();
					break;
				default:
					break;

			}
		}

		return output;
	}

	/// <summary>
	/// Only the first matching component in the hierarchy is changed, searching the target before
	/// its descendants; any further matches keep their state.
	/// </summary>
	protected override void ToggleChildren(GameObject target, bool current)
	{
		IGameGUI gui = null;

		if (guiTypeToEnable != GUIType.None)
		{
			gui = GetGuiFromGameObjectChildrenByType(target, guiTypeToEnable);
		}

		if (gui != null)
		{
			gui.EnableGUI = current;
		}
		else
		{
			Debug.LogWarning("The GameObject's children you tried to find the gui on didnt have it attached");
		}
	}
	
	/// <summary>
	/// GetComponentInChildren checks the target first and then its descendants, returning the first
	/// match or null.
	/// </summary>
	public IGameGUI GetGuiFromGameObjectChildrenByType(GameObject target, GUIType type)
	{
		IGameGUI output = null;

		switch (type)
		{
			case GUIType.Dialog:
				output = target.GetComponentInChildren<DialogGUI>();
				break;
			case GUIType.ExitSplashMenu:
				output = target.GetComponentInChildren<ExitSplashGUI>();
				break;
			case GUIType.FullScreen:
				output = target.GetComponentInChildren<FullScreenBackgroundGUI>();
				break;
			case GUIType.Hud:
				output = target.GetComponentInChildren<GameGUI>();
				break;
			case GUIType.MainMenu:
				output = target.GetComponentInChildren<MainMenuGUI>();
				break;
			case GUIType.OptionsMenu:
				output = target.GetComponentInChildren<OptionsGUI>();
				break;
		}
		return output;
	}
}
