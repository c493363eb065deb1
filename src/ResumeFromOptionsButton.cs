/*
 * Resume button on the options screen that hides options, shows the game and dialog GUIs, relocks
 * the cursor and unpauses, with no input reset.
 */
using UnityEngine;

[AddComponentMenu("ESE Buttons/Resume")]
public class ResumeFromOptionsButton : ChangeDisplayedGuiButton
{

	public ResumeFromOptionsButton(int id, OptionsGUI optionsGui, GameGUI gameGui, DialogGUI dialogGUI) : base (id, "Resume") 
	{
		AddFromGUI(optionsGui);
		AddToGUI(gameGui);
		AddToGUI(dialogGUI);
	}

	protected override void OnEventFired()
	{
		Screen.lockCursor = true;
		GamePause.Instance.SetPause(false);
	}
}
