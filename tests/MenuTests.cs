/*
 * Drives the menus, HUD, items and camera through the Game helpers. Each test loads a scene, moves
 * the mouse with Point or the stick with Push, and presses buttons. It then checks which GUI
 * components on the HUD object are enabled and what GUI.drawn recorded for the last frame, along
 * with the time scale, cursor lock and player status. A few tests add their own components, such
 * as a pause listener and a counting eleven-button menu with a host that calls ShowGUI, so the
 * menu code can be watched from outside. Coordinates are GUI points with a top-left origin; the
 * loading screen covers 0..1920 by 0..1200.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Menus, options, exit, pause, HUD, items and camera, as HudManager joins them.</summary>
public class MenuTests : Game
{
	/// <summary>
	/// Records every DidPause message its object receives, in order, so a test can check that
	/// pausing and resuming each arrive exactly once.
	/// </summary>
	class PauseProbe : MonoBehaviour
	{
		public List<bool> heard = new List<bool>();
		public void DidPause(bool pause) { heard.Add(pause); }
	}

	/// <summary>
	/// Holds the axis for two frames and then rests it for one, so the menu sees a single push
	/// followed by a return to centre; without the rest frame the next push would read as the same
	/// held push.
	/// </summary>
	static void Push(string axis, float value)
	{
		Input.SetAxis(axis, value);
		Engine.Step();
		Engine.Step();
		Input.SetAxis(axis, 0);
		Engine.Step();
	}

	[Fact]
	public void StartMenuShowsItsButtonsAndUseOnOptionsOpensTheOptions()
	{
		// The start menu is expected to draw exactly these four labels, in this order, as its
		// whole first frame.
		Load("StartMenu");
		Assert.Equal(new[] { "New Game", "Options", "Credits", "Exit Game" }, Texts().ToArray());

		// The point (300, 600) lies over Options, the second start-menu button.
		Point(300, 600);
		Press("Use");

		Assert.True(Hud<OptionsGUI>().EnableGUI);
		Assert.False(Hud<MainMenuGUI>().EnableGUI);
		// Press only runs the frame in which Options is chosen, so one more frame is needed before
		// GUI.drawn holds the options screen's labels.
		Engine.Step();
		Assert.Contains("Back", Texts());
		Assert.Contains("Invert X Axis [ ]", Texts());
		NoExceptions();
	}

	[Fact]
	public void APadStepsTheSelectionOncePerPushAndWraps()
	{
		// A recognised pad name must be set before the scene loads so the stick drives the
		// selection.
		Input.SetJoystickNames("Xbox 360 Controller");
		Load("StartMenu");
		// Starting on New Game, the two downward pushes reach Credits. The three upward pushes
		// then go Options, New Game, and wrap to Exit Game, which Jump activates.
		Push("Vertical", -1);
		Push("Vertical", -1);
		Push("Vertical", 1);
		Push("Vertical", 1);
		Push("Vertical", 1);
		Press("Jump");

		Assert.True(Hud<ExitSplashGUI>().EnableGUI);
	}

	[Fact]
	public void WithNoPadAndTheMouseOverNothingTheFirstButtonStaysSelected()
	{
		// An unrecognised pad name leaves no valid pad. The stick push is then ignored, and with
		// the mouse over no button, Attack fires the default first button, New Game.
		Input.SetJoystickNames("Logitech Dual Action");
		Load("StartMenu");
		Assert.False(GameOptions.Instance.IsValidJoysticConnected());
		Push("Vertical", -1);
		Press("Attack");

		Assert.Equal(Scenes.FirstLevel, Application.loadedLevelName);
	}

	[Fact]
	public void NewGameShowsOnlyTheLoadingScreenThenLoadsTheFirstLevel()
	{
		Load("StartMenu");
		// The start menu runs with time stopped, and New Game must set the time scale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Point(300, 480);
		Press("Use");

		// During the load only the opaque full-screen loading image may be drawn, with no buttons
		// on top of it.
		GUI.Record loading = Assert.Single(GUI.drawn);
		Assert.Equal("loading_new_game", loading.texture);
		Assert.Equal(new Rect(0, 0, 1920, 1200), loading.rect);
		Assert.Equal(1f, loading.color.a);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Screen.lockCursor);
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotNull(Player);
		Assert.Equal(Scenes.FirstLevel, Application.loadedLevelName);
	}

	[Fact]
	public void OptionsFlipTheAxesStepTheSpeedsAndShowTheBeard()
	{
		Load("StartMenu");
		Point(300, 600);
		Press("Use");
		// Use is held for six frames over the invert-X toggle; the stored preference must still
		// come out as 1, meaning on.
		Point(700, 450);
		Input.SetButton("Use", true);
		Engine.Run(0.1f);
		Input.SetButton("Use", false);
		Assert.Equal(1, PlayerPrefs.GetInt("invertHorizontalAxis", -1));
		Point(700, 600);
		Press("Use");
		Assert.True(GameOptions.Instance.InvertVerticalAxis);

		// The speed controls under (700, 850) are stepped with Use and Block, and the new value
		// must show as text in the next frame.
		Point(700, 850);
		Press("Use");
		Press("Use");
		Press("Block");
		Engine.Step();
		Assert.Equal(1.25f, GameOptions.Instance.HorizontalAxisSpeed);
		Assert.Contains("1.25", Texts());
		// Starting from 2.9, a step up must stop at 3, and starting from 0.1 a step down must stop
		// at 0, so stepped speeds stay within 0..3.
		GameOptions.Instance.HorizontalAxisSpeed = 2.9f;
		Press("Item");
		Assert.Equal(3f, GameOptions.Instance.HorizontalAxisSpeed);
		Point(700, 1100);
		GameOptions.Instance.VerticalAxisSpeed = 0.1f;
		Press("Block");
		Assert.Equal(0f, GameOptions.Instance.VerticalAxisSpeed);

		// The beard toggle must also enable the Beard object's renderer, not just set the option.
		Point(1200, 450);
		Press("Use");
		Assert.True(GameOptions.Instance.ShowBeard);
		Assert.True(GameObject.Find("Beard").renderer.enabled);

		// (300, 450) is Back on the options screen and returns to the main menu.
		Point(300, 450);
		Press("Use");
		Assert.True(Hud<MainMenuGUI>().EnableGUI);
		Assert.False(Hud<OptionsGUI>().EnableGUI);
	}

	[Fact]
	public void MenuLeavesTheOptionsForTheMainMenuAndResumeGoesBackToTheGame()
	{
		// Inside a level the pause menu puts Options under (300, 750) instead of the start menu's
		// position.
		Load(Scenes.FirstLevel);
		Press("Menu");
		Engine.Run(0.1f);
		Point(300, 750);
		Press("Use");
		Assert.True(Hud<OptionsGUI>().EnableGUI);
		Engine.Step();
		// Menu pressed on the options screen goes back to the main menu rather than closing the
		// menus.
		Press("Menu");
		Assert.True(Hud<MainMenuGUI>().EnableGUI);
		Assert.False(Hud<OptionsGUI>().EnableGUI);

		Point(300, 750);
		Press("Use");
		Point(300, 600);
		Assert.Contains("Resume", Texts());
		Press("Use");
		Assert.True(Hud<GameGUI>().EnableGUI);
		Assert.False(Hud<OptionsGUI>().EnableGUI);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ExitGameOpensTheSplashWhoseButtonsGoBackSurveyOrQuit()
	{
		Load("StartMenu");
		Point(300, 950);
		Press("Use");
		Engine.Step();
		// The splash draws its background first as an untitled record, then three buttons spaced
		// 512 points apart.
		Assert.Equal("exit_splash", GUI.drawn[0].texture);
		Assert.Equal(new[] { "", "Back", "Take Survey", "Exit Game" }, Texts().ToArray());
		Assert.Equal(new[] { 192f, 704f, 1216f }, new[] { GUI.drawn[1].rect.x, GUI.drawn[2].rect.x, GUI.drawn[3].rect.x });

		// Menu on the splash returns to the main menu and must also hide the full-screen
		// background.
		Press("Menu");
		Assert.True(Hud<MainMenuGUI>().EnableGUI);
		Assert.False(Hud<FullScreenBackgroundGUI>().EnableGUI);
		Point(300, 950);
		Press("Use");
		Point(300, 850);
		Press("Use");
		Assert.True(Hud<MainMenuGUI>().EnableGUI);
		Assert.False(Hud<ExitSplashGUI>().EnableGUI);

		Point(300, 950);
		Press("Use");
		Point(800, 850);
		Press("Use");
		// Choosing the survey logs the URL it opens, and Step then returns false because the
		// application has quit.
		Assert.Contains(Debug.lines, l => l.StartsWith("OpenURL: http://www.surveygizmo.com/"));
		Assert.False(Engine.Step());
	}

	[Fact]
	public void ExitGameOnTheSplashQuits()
	{
		Load("StartMenu");
		Point(300, 950);
		Press("Use");
		Point(1300, 850);
		Press("Use");
		Assert.False(Engine.Step());
	}

	[Fact]
	public void MenuInALevelPausesEveryObjectAndResumeUnpauses()
	{
		Load(Scenes.FirstLevel);
		// The probe sits on an ordinary scene object to show that the pause message reaches
		// objects outside the HUD.
		PauseProbe probe = GameObject.Find("Ground").AddComponent<PauseProbe>();
		Press("Menu");
		Engine.Step();
		Engine.Step();
		Assert.Equal(new[] { true }, probe.heard.ToArray());
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Hud<HudManager>().IsMenuEnabledForPause());
		Assert.True(GameObject.Find("GameLogo").renderer.enabled);
		Assert.Equal("Resume", Texts()[0]);
		// Health is expected to stay at 10 through six paused seconds, so nothing regenerates
		// while the menu is open.
		PlayerStatusManager.Instance.RemoveHealth(40);
		Engine.Run(6);
		Assert.Equal(10, PlayerStatusManager.currentHealth);

		Point(300, 450);
		Press("Use");
		Assert.Equal(new[] { true, false }, probe.heard.ToArray());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Hud<MainMenuGUI>().EnableGUI);
		Assert.True(Hud<GameGUI>().EnableGUI);
		Assert.True(Hud<DialogGUI>().EnableGUI);
		Assert.True(Screen.lockCursor);
		// The logo is hidden one frame after the resume, not in the same frame.
		Engine.Step();
		Assert.False(GameObject.Find("GameLogo").renderer.enabled);
	}

	[Fact]
	public void ALostCursorLockOpensTheMenuAndPauses()
	{
		Load(Scenes.FirstLevel);
		// Losing the cursor lock while playing must open the main menu, stop time and log this
		// warning.
		Screen.lockCursor = false;
		Engine.Step();
		Assert.True(Hud<MainMenuGUI>().EnableGUI);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("Warning: had to enable gui because we lost cursor", Debug.lines);
	}

	[Fact]
	public void TheHudDrawsHeartsContainersRegenerationCoinAndItem()
	{
		Load(Scenes.FirstLevel);
		// Health 35 with a column size of 2 gives four heart records. The first two share the
		// bottom row, 64 apart at x 32 and 96, and the third starts the next row up at y 1040. The
		// fourth is drawn at half size. Negative booty is shown as 0.
		PlayerStatusManager.currentHealth = 35;
		PlayerStatusManager.booty = -5;
		Hud<GameGUI>().healthColumnSize = 2;
		Engine.Step();
		List<GUI.Record> hearts = GUI.drawn.FindAll(r => r.texture == "heart");
		Assert.Equal(4, hearts.Count);
		Assert.Equal(new Rect(32, 1104, 64, 64), hearts[0].rect);
		Assert.Equal(new Rect(96, 1104, 64, 64), hearts[1].rect);
		Assert.Equal(new Rect(32, 1040, 64, 64), hearts[2].rect);
		Assert.Equal(new Rect(112, 1056, 32, 32), hearts[3].rect);
		Assert.Equal(5, Drawn("heart_container"));
		Assert.Equal(2, Drawn("heart_regeneration"));
		// The coin sits 32 points in from the right edge: 1920 - 32 - 64 = 1824.
		Assert.Equal(new Rect(1824, 1104, 64, 64), GUI.drawn.Find(r => r.texture == "coin").rect);
		Assert.Contains("0", Texts());
		Assert.Equal(0, Drawn("item_compass"));

		PlayerStatusManager.haveCompass = true;
		// The compass icon appears only once the compass is both owned and selected.
		PlayerStatusManager.Instance.selectItem(SelectedItemType.Compass);
		Engine.Step();
		Assert.Equal(1, Drawn("item_compass"));
	}

	[Fact]
	public void SlotKeysSelectOwnedItemsAndOnlyTheSelectedItemIsActive()
	{
		Load(Scenes.FirstLevel);
		GrapplingHook hook = Player.GetComponent<GrapplingHook>();
		PlayerStatusManager.haveCompass = true;
		PlayerStatusManager.haveGrappling = true;
		PlayerStatusManager.haveBomb = true;
		Press("SelectItemSlot01");
		Assert.Equal(SelectedItemType.Compass, PlayerStatusManager.selectedItem);
		Assert.True(PlayerStatusManager.Instance.Compass.active);
		// Slot 2 leaves the compass selected, so that slot's key does not change the selection
		// here.
		Press("SelectItemSlot02");
		Assert.Equal(SelectedItemType.Compass, PlayerStatusManager.selectedItem);
		Press("SelectItemSlot03");
		Assert.Equal(SelectedItemType.freeFormGrapple, PlayerStatusManager.selectedItem);
		// Selecting an item turns on only its component; the previous item's object or script is
		// switched off.
		Assert.True(hook.enabled);
		Assert.False(PlayerStatusManager.Instance.Compass.active);
		Press("SelectItemSlot04");
		Assert.Equal(SelectedItemType.karmaBomb, PlayerStatusManager.selectedItem);
		Assert.True(PlayerStatusManager.Instance.karmaBomb.active);
		Assert.False(hook.enabled);

		// While the pause menu is open, slot keys and the radial menu button are both ignored.
		Press("Menu");
		Press("SelectItemSlot01");
		Input.SetButton("RadialMenu", true);
		Engine.Run(0.1f);
		Assert.Equal(SelectedItemType.karmaBomb, PlayerStatusManager.selectedItem);
		Assert.False(GameObject.Find("ItemWheel"));
	}

	[Fact]
	public void TheWheelLocksTheCameraAndEquipsThePickedSliceOnRelease()
	{
		Load(Scenes.FirstLevel);
		OrbitalCamera camera = Player.GetComponentInChildren<OrbitalCamera>();
		PlayerStatusManager.haveCompass = true;
		PlayerStatusManager.haveGrappling = true;
		Input.SetButton("RadialMenu", true);
		// Holding RadialMenu opens the wheel and locks the camera. Only slices the player can use
		// get an item object, which is why item_02 is missing.
		Engine.Run(0.05f);
		Assert.True(GameObject.Find("ItemWheel"));
		Assert.True(camera.cameraLock);
		Assert.True(GameObject.Find("item_01"));
		Assert.False(GameObject.Find("item_02"));

		Input.SetAxis("CameraX", 1);
		Engine.Run(0.05f);
		// The slice pointed at with the camera stick is equipped when RadialMenu is released, and
		// the camera unlocks.
		Input.SetButton("RadialMenu", false);
		Engine.Run(0.05f);
		Assert.Equal(SelectedItemType.freeFormGrapple, PlayerStatusManager.selectedItem);
		Assert.False(camera.cameraLock);
		Assert.False(GameObject.Find("ItemWheel"));

		Input.SetAxis("CameraX", 0);
		Input.SetButton("RadialMenu", true);
		Engine.Run(0.05f);
		Input.SetAxis("CameraY", 1);
		Engine.Run(0.05f);
		// Item, pressed with the wheel open, equips the slice under the stick without waiting for
		// the release.
		Press("Item");
		Assert.Equal(SelectedItemType.Compass, PlayerStatusManager.selectedItem);
		Assert.False(camera.cameraLock);
	}

	[Fact]
	public void TheCameraStickOrbitsByTheSpeedOptionUnlessLocked()
	{
		Load(Scenes.FirstLevel);
		Transform camera = GameObject.FindWithTag("MainCamera").transform;
		System.Func<float> yaw = () =>
		{
			Vector3 d = camera.position - Player.transform.position;
			return Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
		};
		// The camera starts at yaw 180 and 4 units from the player.
		Assert.Equal(180f, yaw(), 1);
		Assert.Equal(4f, Vector3.Distance(camera.position, Player.transform.position), 3);

		GameOptions.Instance.HorizontalAxisSpeed = 0.5f;
		Input.SetAxis("CameraX", 1);
		Engine.Run(1);
		// At speed 0.5 one second of full stick turns the camera 75 degrees, from 180 to 255,
		// which Atan2 reports as -105.
		Assert.Equal(-105f, yaw(), 1);
		GameOptions.Instance.InvertHorizontalAxis = true;
		Engine.Run(1);
		// With the axis inverted, the same second turns it back, and while cameraLock is set it
		// does not move at all.
		Assert.Equal(180f, Mathf.Abs(yaw()), 1);
		camera.GetComponent<OrbitalCamera>().cameraLock = true;
		Engine.Run(1);
		Assert.Equal(180f, Mathf.Abs(yaw()), 1);

		// ResetCamera puts the camera back behind the player's new facing: the player turned to 90
		// gives a camera yaw of -90.
		Player.transform.rotation = Quaternion.Euler(0, 90, 0);
		camera.GetComponent<OrbitalCamera>().ResetCamera();
		Assert.Equal(-90f, yaw(), 1);
	}

	[Fact]
	public void LockCursorSimpleAndCameraDistanceCullingSetTheirValuesAtStart()
	{
		Load(Scenes.FirstLevel);
		Time.timeScale = 0;
		Screen.lockCursor = false;
		new GameObject("Lock").AddComponent<LockCursorSimple>();
		Camera camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		camera.gameObject.AddComponent<CameraDistanceCulling>();
		Engine.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Screen.lockCursor);
		// Every layer has a cull distance of 0 except layers 29, 30 and 31, which get 25, 50 and
		// 90.
		float[] expected = new float[32];
		expected[29] = 25;
		expected[30] = 50;
		expected[31] = 90;
		Assert.Equal(expected, camera.layerCullDistances);
	}

	[Fact]
	public void AChangeButtonSwitchesOnceAndAGuiInBothListsEndsDisabled()
	{
		Load("StartMenu");
		OptionsButton button = new OptionsButton(0, Hud<MainMenuGUI>(), Hud<OptionsGUI>());
		// The first EventFired switches to the options. After the state is set back by hand, a
		// second call must not switch again, so the button acts once.
		button.EventFired();
		Hud<MainMenuGUI>().EnableGUI = true;
		Hud<OptionsGUI>().EnableGUI = false;
		button.EventFired();
		Assert.True(Hud<MainMenuGUI>().EnableGUI);
		Assert.False(Hud<OptionsGUI>().EnableGUI);

		// When the same GUI is both a source and a target, it ends disabled.
		ChangeDisplayedGuiButton both = new ChangeDisplayedGuiButton(0, "Both");
		both.AddFromGUI(Hud<GameGUI>());
		both.AddToGUI(Hud<GameGUI>());
		Hud<GameGUI>().EnableGUI = true;
		both.EventFired();
		Assert.False(Hud<GameGUI>().EnableGUI);
	}

	class CountingButton : AbstractButton
	{
		public int fired;
		public CountingButton(int id) : base(id, "Button " + id) { }
		public override void EventFired() { fired++; }
	}

	/// <summary>
	/// A menu that lays out eleven counting buttons 100 points apart, so a test can see which ones
	/// can be selected.
	/// </summary>
	class ElevenButtonsGUI : AbstractMenuGUI
	{
		public CountingButton[] made = new CountingButton[11];
		public override void OnMenuPressed() { }
		public override bool PauseWhenEnabled() { return false; }
		protected override void CreateGUI()
		{
			for (int i = 0; i < made.Length; i++)
			{
				if (made[i] == null) made[i] = new CountingButton(i);
				MakeButton(0, i * 100, made[i]);
			}
		}
	}

	[Fact]
	public void OnlyTheFirstTenControlsOfAFrameCanBeSelected()
	{
		Load(Scenes.FirstLevel);
		GameObject go = new GameObject("Menu");
		ElevenButtonsGUI menu = go.AddComponent<ElevenButtonsGUI>();
		menu.EnableGUI = true;
		go.AddComponent<DrawOnGui>().gui = menu;
		Engine.Step();
		// (10, 1050) lies over the eleventh button. It cannot be selected, so Use fires the
		// default first button instead.
		Point(10, 1050);
		Press("Use");
		Assert.Equal(1, menu.made[0].fired);
		Assert.Equal(0, menu.made[10].fired);
		// (10, 950) lies over the tenth button, which can still be selected.
		Point(10, 950);
		Press("Use");
		Assert.Equal(1, menu.made[9].fired);
	}

	class DrawOnGui : MonoBehaviour
	{
		public IGameGUI gui;
		public void OnGUI() { gui.ShowGUI(); }
	}

	[Fact]
	public void MenuOnTheStartMenuDoesNothing()
	{
		Load("StartMenu");
		Press("Menu");
		Assert.True(Hud<MainMenuGUI>().EnableGUI);
		Assert.False(Hud<GameGUI>().EnableGUI);
	}

	[Fact]
	public void HudManagerLogsAndSkipsAMissingGui()
	{
		// A HUD with only a background GUI logs one warning for each GUI it cannot find. The
		// manager keeps running without throwing and reports that no menu is open.
		GameObject hud = new GameObject("HUD");
		hud.AddComponent<FullScreenBackgroundGUI>();
		HudManager manager = hud.AddComponent<HudManager>();
		Engine.Step();
		Assert.False(manager.IsMenuEnabledForPause());
		Assert.Contains("Warning: HudManager cant find MainMenuGUI", Debug.lines);
		Assert.Contains("Warning: HudManager cant find DialogGUI", Debug.lines);
		Assert.Contains("Warning: HudManager cant find itemMenu", Debug.lines);
		NoExceptions();
	}

	[Fact]
	public void OnlyXboxAndPlayStationPadsAreValid()
	{
		Input.SetJoystickNames("Generic USB Joystick", "PLAYSTATION(R)3 Controller");
		Load("StartMenu");
		// A pad counts as connected and valid when any one of the reported names is recognised; an
		// unrecognised name beside it does no harm.
		Assert.True(GameOptions.Instance.JoysticConnected);
		Assert.True(GameOptions.Instance.PlayStationControllerConnected);
		Assert.False(GameOptions.Instance.XboxControllerConnected);
		Assert.True(GameOptions.Instance.IsValidJoysticConnected());
	}

	[Fact]
	public void GuiTriggerToggleFindsEachGuiByType()
	{
		Load("StartMenu");
		GUITriggerToggle toggle = new GameObject("Toggle").AddComponent<GUITriggerToggle>();
		GameObject hud = GameObject.Find("HUD");
		Assert.Same(Hud<MainMenuGUI>(), toggle.GetGuiFromGameObjectByType(hud, GUIType.MainMenu));
		Assert.Same(Hud<OptionsGUI>(), toggle.GetGuiFromGameObjectByType(hud, GUIType.OptionsMenu));
		Assert.Same(Hud<ExitSplashGUI>(), toggle.GetGuiFromGameObjectByType(hud, GUIType.ExitSplashMenu));
		Assert.Same(Hud<GameGUI>(), toggle.GetGuiFromGameObjectByType(hud, GUIType.Hud));
		Assert.Same(Hud<DialogGUI>(), toggle.GetGuiFromGameObjectByType(hud, GUIType.Dialog));
		Assert.Same(Hud<FullScreenBackgroundGUI>(), toggle.GetGuiFromGameObjectChildrenByType(hud, GUIType.FullScreen));
		// GUIType.None and a null GameObject both give null.
		Assert.Null(toggle.GetGuiFromGameObjectByType(hud, GUIType.None));
		Assert.Null(toggle.GetGuiFromGameObjectByType(null, GUIType.Hud));
	}
}
