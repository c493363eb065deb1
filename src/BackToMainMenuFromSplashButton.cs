/*
 * Registers this "Back" button with the splash GUI and the main menu GUI through base-class calls,
 * keeps the full-screen background GUI, and disables that background when the button's event
 * fires.
 */
using UnityEngine;

[AddComponentMenu("ESE Buttons/Horizontal Axis Speed Action")]
public class BackToMainMenuFromSplashButton : ChangeDisplayedGuiButton {
	
	private FullScreenBackgroundGUI fullScreen;
	
	public BackToMainMenuFromSplashButton(int id, ExitSplashGUI splashGUI, MainMenuGUI mainMenuGui, FullScreenBackgroundGUI fullScreen) 
		: base(id, "Back") {
		//Buttons get added to existing GUIs, they don't create GUIs.
		AddFromGUI(splashGUI);
		AddToGUI(mainMenuGui);
		this.fullScreen = fullScreen;
	}
	
	protected override void OnEventFired() {
		fullScreen.EnableGUI = false;
	} 
}
