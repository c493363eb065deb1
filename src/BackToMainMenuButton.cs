/*
 * Button labelled Back that hides the options GUI and shows the main menu GUI.
 */
using UnityEngine;

[AddComponentMenu("ESE Buttons/Horizontal Axis Speed Action")]
public class BackToMainMenuButton : ChangeDisplayedGuiButton
{

	public BackToMainMenuButton(int id, OptionsGUI optionsGui, MainMenuGUI mainMenuGui) : base (id, "Back") 
	{
		AddFromGUI(optionsGui);
		AddToGUI(mainMenuGui);
	}
}
