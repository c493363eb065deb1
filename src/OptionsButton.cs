/*
 * Button labelled Options that swaps the main menu for the options GUI.
 */
using UnityEngine;

[AddComponentMenu("ESE Buttons/Resume")]
public class OptionsButton : ChangeDisplayedGuiButton
{

	public OptionsButton(int id,MainMenuGUI mainMenuGui, OptionsGUI optionsGui) : base (id, "Options") 
	{
		AddFromGUI(mainMenuGui);
		AddToGUI(optionsGui);
	}

}
