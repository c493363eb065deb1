/*
 * Exit screen. When drawn, it unlocks the cursor, shows the assigned splash image through the
 * sibling full-screen background, and lays out back, survey and exit buttons in one row. The menu
 * key acts like the back button, and PauseWhenEnabled reports that the game should pause while
 * this screen is enabled.
 */
using UnityEngine;

/** 
This GUI class shows a splash screen with back, survey and exit buttons when leaving the game.
*/
[RequireComponent(typeof(FullScreenBackgroundGUI))]
[RequireComponent(typeof(MainMenuGUI))]
[AddComponentMenu("ESE Interface/Exit Splash GUI")]
public class ExitSplashGUI : AbstractMenuGUI {

	private FullScreenBackgroundGUI fullScreen;
	public Texture2D splashToShow ;	
	private MainMenuGUI mainMenu;
	public float x= 810;
	
	public override void Start () {
		base.Start();
		fullScreen = GetComponent<FullScreenBackgroundGUI>();
		mainMenu = GetComponent<MainMenuGUI>();
	}
	
	/// <summary>
	/// Builds a one-off back button with id -1 and fires it directly, so the menu key takes the
	/// same path as pressing Back.
	/// </summary>
	public override void OnMenuPressed ()   {
		BackToMainMenuFromSplashButton button = new BackToMainMenuFromSplashButton (-1, this, mainMenu, fullScreen);
		button.EventFired();
	}
	
	public override bool PauseWhenEnabled ()   {
		return true;
	}
	
	protected override void CreateGUI ()   {
		Screen.lockCursor = false;
		float top = x;
		// Screen width in native GUI units, scaled by aspect ratio. For example, a native height
		// of 1080 on a 1280x720 screen gives 1920. Subtracting 1.5 button widths from half of that
		// centres the row of three buttons.
		float nativeWidthResolution = nativeVerticalResolution / Screen.height * Screen.width;
		float resolutionWidthHalf= nativeWidthResolution/2;
		float left = resolutionWidthHalf - (defaultButtonWidth  * 1.5f);
		if (fullScreen && splashToShow) {
			fullScreen.FullScreenAlpha = 1;
			fullScreen.fullScreenImage = splashToShow;
			fullScreen.EnableGUI = true;
		}
		left = CreateBackButton (left, top, 0);
		left = CreateTakeSurveyButton (left, top, 1);
		CreateExitGameButton (left, top, 2);
	}

	private float CreateBackButton (float left, float top, int id)   {
		BackToMainMenuFromSplashButton backToMain = new BackToMainMenuFromSplashButton (id, this, mainMenu, fullScreen);
		MakeButton (left, top, backToMain);
		left+= defaultButtonWidth;
		return left;
	}
	
	private float CreateTakeSurveyButton (float left, float top, int id)   {
		TakeSurveyButton takeSurveyButton = new TakeSurveyButton (id);
		MakeButton (left, top, takeSurveyButton);
		left+= defaultButtonWidth;
		return left;
	}
	
	private float CreateExitGameButton (float left, float top, int id)   {
		ExitGameButton exitGameButton = new ExitGameButton (id);
		MakeButton (left, top, exitGameButton);
		return top;
	}
}
