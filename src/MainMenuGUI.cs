/*
 * Main menu screen that pauses the game while shown, unlocks the cursor and stacks its buttons
 * down one column. Outside the StartMenu scene it adds Resume at the top, and the menu key also
 * resumes. The tip-of-the-day renderer is visible only while this GUI is enabled. The sibling GUIs
 * it switches between are taken from the same GameObject in Start.
 */
using UnityEngine;

[AddComponentMenu("ESE Interface/Main Menu GUI")]
[RequireComponent(typeof(GameGUI))]
[RequireComponent(typeof(OptionsGUI))]
[RequireComponent(typeof(ExitSplashGUI))]
public class MainMenuGUI : AbstractMenuGUI
{
	public Renderer tipOfTheDay;
	public Texture2D loadingScreenForNewGame;
	public Texture2D loadingScreenForCredits;

	private OptionsGUI optionsGui;
	private ExitSplashGUI exitSplash;
	private GameGUI gameGui;
	/// <summary>
	/// DialogGUI is not among the RequireComponent types, so this may be null; OnMenuPressed checks
	/// it before resuming.
	/// </summary>
	private DialogGUI dialogGUI;

	public string nameOfFirstLevel = "cutscene_annhas_memorys_01";
	public string nameOfCreditsLevel = "credits";
	
	private bool resuming = false;
	
	public override void Start()
	{
		base.Start();
		
		optionsGui = GetComponent<OptionsGUI>();
		exitSplash = GetComponent<ExitSplashGUI>();
		gameGui = GetComponent<GameGUI>();
		dialogGUI = GetComponent<DialogGUI>();
		EnableTipOfTheDay(false);
	}
	
	private void EnableTipOfTheDay(bool enable)
	{
		// The tip renderer is optional; with none assigned, this does nothing.
		if(tipOfTheDay)
		{
			tipOfTheDay.enabled = enable;
		}
	}
	
	public override void ResetGUI()
	{
		base.ResetGUI();
		EnableTipOfTheDay(true);
	}
	
	public override void OnMenuPressed()
	{
		if (!Application.loadedLevelName.Equals("StartMenu") && gameGui && dialogGUI)
		{
			// A throwaway button with id -1 reuses Resume's switch-and-unpause logic without ever
			// being drawn.
			ResumeFromMainMenuButton continueGamebutton = new ResumeFromMainMenuButton(-1, this, gameGui, dialogGUI);
			continueGamebutton.EventFired();
		}
	}
	
	public override bool PauseWhenEnabled()
	{
		return true;
	}
	
	protected override void GuiGotEnabled()
	{
		base.GuiGotEnabled();
		// Clears the input axes so a held key or stick does not carry over into the menu.
		Input.ResetInputAxes();
		
		EnableTipOfTheDay(true);
	}
	
	protected override void CreateGUI()
	{
		UnlockCursor();
		CreateGuiButtons();
	}
	
	private void UnlockCursor()
	{
		// The unlock is skipped while resuming, so the cursor stays locked.
		if (Screen.lockCursor && !resuming)
			Screen.lockCursor = false;
	}
	
	private void CreateGuiButtons()
	{
		// Each Make method draws at top and returns top + defaultButtonHeight + defaultButtonGap
		// as the position for the next button.
		float left = defaultButtonPaddingX;
		float top = defaultButtonPaddingY;
		
		int id = 0;
		
		// Resume shifts the ids. In StartMenu, New Game is 0 and the last button is 3; elsewhere
		// Resume is 0 and the last button is 4.
		if (!IsStartMenuSceneLoaded())
		{
			top = MakeResumeButton(left, top, id++);
		}
		top = MakeLevelLoadButton(left, top, id++, "New Game", nameOfFirstLevel, loadingScreenForNewGame);
		top = MakeOptionsButton(left, top, id++);
		top = MakeLevelLoadButton(left, top, id++, "Credits", nameOfCreditsLevel, loadingScreenForCredits);
		top = MakeLastButton(left, top, id++);
	}
	
	private bool IsStartMenuSceneLoaded()
	{
		return Application.loadedLevelName.Equals("StartMenu");
	}
	
	protected override void GuiGotDisabled()
	{
		base.GuiGotDisabled();
		EnableTipOfTheDay(false);
	}
	
	
	private float MakeResumeButton(float left, float top, int id)
	{
		
		ResumeFromMainMenuButton menuButton = new ResumeFromMainMenuButton(id, this, gameGui, dialogGUI);
		MakeButton(left, top, menuButton);
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}
	
	private float MakeOptionsButton(float left, float top, int id)
	{
		OptionsButton optionsButton = new OptionsButton(id, this, optionsGui);
		MakeButton(left, top, optionsButton);
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}
	
	private float MakeLastButton(float left, float top, int id)
	{
		bool playingInWebPlayer = (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer);
		// Desktop builds get Exit Game, which leads to the exit splash; web player builds get the
		// survey button instead.
		if (!playingInWebPlayer)
		{
			// This id++ changes only the local copy, not the caller's counter.
			top = MakeExitButton(left, top, id++);
		}
		else
		{
			top = MakeSurveyButton(left, top, id++);
		}
		return top;
	}
	
	private float MakeExitButton(float left, float top, int id)
	{
		GoToSplashButton userExitGameButton = new GoToSplashButton(id, this, exitSplash);
		MakeButton(left, top, userExitGameButton);
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}
	
	private float MakeSurveyButton(float left, float top, int id)
	{
		TakeSurveyButton takeSurveyButton = new TakeSurveyButton(id); 
		MakeButton(left, top, takeSurveyButton);
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}
	
	private float MakeLevelLoadButton(float left, float top, int id, string name, string levelToLoad, Texture2D loadingScreen)
	{
		LeveLoadButton levelLoadButton = new LeveLoadButton(id, name, levelToLoad);
		// The loading screen is set per button, so New Game and Credits can show different ones.
		levelLoadButton.LoadingScreen = loadingScreen;
		MakeButton(left, top, levelLoadButton);
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}
}
