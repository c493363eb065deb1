/*
 * Button labelled Exit Game that swaps the main menu for the exit splash GUI.
 */
using UnityEngine;

[AddComponentMenu("ESE Buttons/Exit Game")]
public class GoToSplashButton : ChangeDisplayedGuiButton
{
	public GoToSplashButton(int id, MainMenuGUI mainMenuGui, ExitSplashGUI exitSplashGui) : base (id, "Exit Game") 
	{
		AddFromGUI(mainMenuGui);
		AddToGUI(exitSplashGui);
	}
}
