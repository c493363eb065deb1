/*
 * Options screen that pauses the game and lays its controls out in three columns, each starting at
 * the same top. Column one holds Back and, outside StartMenu, Resume. Column two holds the two
 * invert toggles and the two speed sliders, and column three the beard toggle. Controls read
 * current values from GameOptions.Instance, and slider results are written straight back, so they
 * are saved through PlayerPrefs.
 */
using UnityEngine;

[AddComponentMenu("ESE Interface/Options GUI")]
[RequireComponent(typeof(MainMenuGUI))]
[RequireComponent(typeof(GameOptions))]
public class OptionsGUI : AbstractMenuGUI
{
	public GameObject annhasBeard;
	/// <summary>
	/// This range is passed to both speed sliders in MakeHorizontalSlider.
	/// </summary>
	public float minAxisSliderValue = 0f;

	public float maxAxisSliderValue = 3f;
	/// <summary>
	/// Horizontal offset from a slider's left edge to its numeric value label.
	/// </summary>
	public float sliderLabelHorizontalPos = 512f;
	
	private MainMenuGUI mainMenu;
	private GameGUI gameGui;
	private DialogGUI dialogGui;

	public override void Start()
	{
		base.Start();
		
		mainMenu = GetComponent<MainMenuGUI>();
		// GameGUI and DialogGUI are not required components, so these may be null.
		gameGui = GetComponent<GameGUI>();
		dialogGui = GetComponent<DialogGUI>();
	}
	
	public override void OnMenuPressed()
	{
		// Id -1 marks a button used only for its action, never drawn; the menu key therefore acts
		// like Back.
		BackToMainMenuButton exitMenu = new BackToMainMenuButton(-1, this, mainMenu);
		exitMenu.EventFired();
	}
	
	public override bool PauseWhenEnabled()
	{
		return true;
	}


	
	protected override void CreateGUI()
	{
		// Unlocks the cursor so the mouse can work the controls.
		Screen.lockCursor = false;
		float left = defaultButtonPaddingX;
		float top = defaultButtonPaddingY;
		// Kept so each new column restarts at the top.
		float topInitial = top;
		int id = 0;
		
		top = CreateBackButton(left, topInitial, id++);
		if(!Application.loadedLevelName.Equals("StartMenu"))
		{
			// Resume sits under Back; its returned position is not needed, because the next column
			// restarts at topInitial.
			CreateResumeButton(left, top, id++);
		}
		left += defaultButtonWidth + defaultButtonGap;
		top = CreateInvertHorizontalAxis(left, topInitial, id++);
		top = CreateInvertVerticalAxis(left, top, id++);
		top = MakeHorizontalAxisSlider(left, top, id++);
		top = MakeVerticalAxisSlider(left, top, id++);
		
		left += defaultButtonWidth + defaultButtonGap;
		top = MakeBeardButton(left, topInitial, id++);
		
	}
	
	private float CreateBackButton(float left, float top, int id)
	{
		BackToMainMenuButton exitMenu = new BackToMainMenuButton(id, this, mainMenu);
		MakeButton(left, top, exitMenu);
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}
	
	private void CreateResumeButton(float left, float top, int id)
		{
			ResumeFromOptionsButton resumeButton = new ResumeFromOptionsButton(id, this, gameGui, dialogGui);
			MakeButton(left, top, resumeButton);
		}
	
	private float CreateInvertHorizontalAxis(float left, float top, int id)
	{
		bool inverted = GameOptions.Instance.InvertHorizontalAxis;
		// The toggle starts at the stored value, so it shows the saved state.
		MakeToggle(left, top, new InvertHorizontalAxisButton(id, GameOptions.Instance), inverted);
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}
	
	private float CreateInvertVerticalAxis(float left, float top, int id)
	{
		bool inverted = GameOptions.Instance.InvertVerticalAxis;
		MakeToggle(left, top, new InvertVerticalAxisButton(id, GameOptions.Instance), inverted);
		left += defaultButtonWidth + defaultButtonGap;
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}
	
	private float MakeVerticalAxisSlider(float left, float top, int id)
	{
		VerticalAxisSpeedSlider slider = new VerticalAxisSpeedSlider(id, GameOptions.Instance);
		MakeLabel(left, top, defaultButtonWidth*2, defaultLabelHeight, slider);
		top += defaultLabelHeight + defaultButtonGap;
		
		// The slider's returned value is written back and saved every time this runs, even when it
		// has not changed.
		GameOptions.Instance.VerticalAxisSpeed = MakeHorizontalSlider(left, top, slider, GameOptions.Instance.VerticalAxisSpeed, minAxisSliderValue, maxAxisSliderValue);
		
		left += sliderLabelHorizontalPos;
		
		// Shows two decimals, so 1.5 becomes 1.50, placed sliderLabelHorizontalPos to the right of
		// the slider.
		MakeLabel(left, top, string.Format("{0:0.00}", GameOptions.Instance.VerticalAxisSpeed)); 
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}

	private float MakeHorizontalAxisSlider(float left, float top, int id)
	{
		HorizontalAxisSpeedSlider slider = new HorizontalAxisSpeedSlider(id, GameOptions.Instance);
		MakeLabel(left, top, defaultButtonWidth*2, defaultLabelHeight, slider);
		top += defaultLabelHeight + defaultButtonGap;
		
		GameOptions.Instance.HorizontalAxisSpeed = MakeHorizontalSlider(left, top, slider, GameOptions.Instance.HorizontalAxisSpeed, minAxisSliderValue, maxAxisSliderValue);
		
		left += sliderLabelHorizontalPos;
		
		MakeLabel(left, top, string.Format("{0:0.00}", GameOptions.Instance.HorizontalAxisSpeed));
		top += defaultButtonHeight + defaultButtonGap;
		return top;
	}
	
	private float MakeBeardButton(float left, float top, int id)
	{
		bool beard = GameOptions.Instance.ShowBeard;
		// The beard object is handed to the button so the toggle can show or hide its renderer.
		MakeToggle(left, top, new ShowBeardButton(id, GameOptions.Instance, annhasBeard), beard);
		top += defaultButtonHeight + defaultButtonGap;
		return top;		
	}

}
