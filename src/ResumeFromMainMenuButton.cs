/*
 * Resume button on the main menu that hides the menu, shows the game and dialog GUIs, clears input
 * axes, relocks the cursor and unpauses.
 */
using UnityEngine;

[AddComponentMenu("ESE Buttons/Resume")]
public class ResumeFromMainMenuButton : ChangeDisplayedGuiButton
{

	public ResumeFromMainMenuButton(int id, MainMenuGUI mainMenu, GameGUI gameGui, DialogGUI dialogGUI) : base (id, "Resume") 
	{
		AddFromGUI(mainMenu);
		AddToGUI(gameGui);
		AddToGUI(dialogGUI);
	}
	
	protected override bool isEventFirable()
	{
		// The lock is requested first. In a web player, if the lock did not take, the event is
		// reported as not firable.
		Screen.lockCursor = true;
		bool playingInWebPlayer = (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer);
		if (playingInWebPlayer && !Screen.lockCursor)
		{
			return false;
		}
		return true;
	}
	
	protected override void OnEventFired()
	{
		Input.ResetInputAxes();
		Screen.lockCursor = true;
		GamePause.Instance.SetPause(false);
	}
}
