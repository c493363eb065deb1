/*
 * Checks the first level's NPC dialog: opening it by walking up to the NPC, printing pages over
 * time, and choosing buttons with Use and Block. It also covers page, close and prompt triggers,
 * the pause menu, and the NPC walking its waypoints. Talk loads the level and puts the player one
 * unit from the NPC, and one step later the dialog is showing. Layout asserts read GUI.drawn,
 * through Slot for boxes and by texture name for portraits and icons. A few tests call DialogPage
 * and Waypoint directly instead of driving the scene.
 */
using UnityEngine;
using Xunit;

/// <summary>Dialogs, prompts and the walking NPC in the example's level.</summary>
public class DialogTests : Game
{
	static DialogHudManager Manager { get { return DialogHudManager.Instance; } }
	static GameObject Scroll { get { return Manager.DialogScroll.gameObject; } }
	static GameObject Npc { get { return GameObject.Find("NPC"); } }
	static bool Walking { get { return Npc.GetComponent<CharacterWaypointMove>().walking; } }

	static void Talk()
	{
		Load(Scenes.FirstLevel);
		Player.transform.position = Npc.transform.position + new Vector3(1, 0, 0);
		Engine.Step();
	}

	/// <summary>
	/// Returns the first Box record with exactly this text, or null when none was drawn, as the
	/// asserts on missing buttons expect.
	/// </summary>
	static GUI.Record Slot(string text)
	{
		return GUI.drawn.Find(r => r.kind == "Box" && r.text == text);
	}

	[Fact]
	public void EnteringTheNpcOpensADialogThatPrintsItsPagesAndClosesOnAButton()
	{
		Talk();
		// The NPC stops walking when the dialog opens, and the scroll plays its opening animation.
		Assert.False(Walking);
		Assert.True(Manager.DialogIsShowing);
		Assert.True(Scroll.active);
		Assert.True(Scroll.animation.IsPlaying("scroll_open"));
		Press("Use");
		Engine.Run(1f);
		Assert.True(Scroll.animation.IsPlaying("scroll_idle"));
		// After 1 s only 1 or 2 characters are out, and 0.2 s later 6 more are. Assert.StartsWith
		// takes the expected start first, so it checks that the printed text is a start of Hello
		// there.
		string printed = DialogGUI.Instance.DialogText;
		Assert.InRange(printed.Length, 1, 2);
		Engine.Run(0.2f);
		Assert.StartsWith(DialogGUI.Instance.DialogText, "Hello there.");
		Assert.Equal(printed.Length + 6, DialogGUI.Instance.DialogText.Length);
		Assert.Equal(72f, GUI.drawn.Find(r => r.texture == "npc_portrait").rect.x);

		// Use while a page is printing completes it at once, trailing blank line included. Next is
		// drawn at x 1232 and Bye at 432.
		Press("Use");
		Engine.Step();
		Assert.Equal("Hello there.\nThe water lies to the east.\n\n", DialogGUI.Instance.DialogText);
		Assert.Equal(1232f, Slot("Next").rect.x);
		Assert.Equal(432f, Slot("Bye").rect.x);

		// Next leads to the last page, whose portrait moves from x 72 to 1592 and which has no
		// Next box.
		Press("Use");
		Engine.Run(1f);
		Assert.Equal("Safe travels.\n", DialogGUI.Instance.DialogText);
		Assert.Equal(1592f, GUI.drawn.Find(r => r.texture == "npc_portrait").rect.x);
		Assert.Null(Slot("Next"));

		// Use on the last page closes the dialog, clears the text and the right-side text and
		// portrait, and lets the NPC walk again.
		Press("Use");
		Assert.False(Manager.DialogIsShowing);
		Assert.Null(DialogGUI.Instance.DialogText);
		Assert.False(DialogGUI.Instance.rightText.Enable);
		Assert.False(DialogGUI.Instance.rightPortrait.EnablePortrait);
		Assert.True(Scroll.animation.IsPlaying("scroll_close"));
		Assert.True(Walking);
		NoExceptions();
	}

	[Fact]
	public void BlockPicksTheLeftButtonUsePicksTheCentreWhenTheRightIsHiddenAndASecondTriggerIsRefused()
	{
		Talk();
		DialogTrigger talk = Npc.GetComponent<DialogTrigger>();
		DialogPage[] pages = talk.pages;
		Engine.Run(3f);
		// Block on the first page takes the left button, which closes the dialog.
		Press("Block");
		Assert.False(Manager.DialogIsShowing);
		Assert.True(Walking);

		Player.transform.position = new Vector3(0, 0.5f, 0);
		GameObject flash = Scenes.Flash("CentreFlash", Npc);
		// With the right button hidden, Use takes the centre button instead, which goes to page 1
		// and fires its flash.
		pages[0].rightButton.show = false;
		pages[0].centerButton.show = true;
		pages[0].centerButton.goToPage = 1;
		pages[0].centerButton.ToBeTriggered = flash;
		StartDialog(pages);
		Engine.Run(3f);
		Press("Use");
		Engine.Run(1f);
		Assert.Equal("Safe travels.\n", DialogGUI.Instance.DialogText);
		Assert.True(flash.renderer.enabled);

		// Activating the NPC's trigger while the dialog shows leaves the page as it is. Activating
		// it again after StopPrintToScreen does not open a dialog either.
		talk.DoActivateTrigger();
		Engine.Run(2f);
		Assert.Equal("Safe travels.\n", DialogGUI.Instance.DialogText);
		Manager.StartCoroutine(Manager.StopPrintToScreen());
		talk.DoActivateTrigger();
		Engine.Run(2f);
		Assert.False(Manager.DialogIsShowing);
	}

	static void StartDialog(DialogPage[] pages)
	{
		Manager.StartCoroutine(Manager.StartPrintToScreen(pages));
	}

	[Fact]
	public void APageTriggerGoesToItsPageAndFiresItsOwnTargets()
	{
		Talk();
		Engine.Run(3f);
		DialogPageTrigger trigger = new GameObject("PageTrigger").AddComponent<DialogPageTrigger>();
		GameObject flash = Scenes.Flash("PageFlash", trigger.gameObject);
		// A page trigger jumps the open dialog to page 1 and fires its own flash; with page -1 it
		// closes the dialog.
		trigger.pageNumber = 1;
		trigger.outgoingTargets = new Object[] { flash };
		trigger.repeatTrigger = true;
		Engine.Step();
		trigger.DoActivateTrigger();
		Engine.Run(1f);
		Assert.Equal("Safe travels.\n", DialogGUI.Instance.DialogText);
		Assert.True(flash.renderer.enabled);

		trigger.pageNumber = -1;
		trigger.outgoingTargets = new Object[0];
		trigger.DoActivateTrigger();
		Engine.Step();
		Assert.False(Manager.DialogIsShowing);
	}

	[Fact]
	public void ACloseTriggerTellsItsTargetsAndClosesOnlyAnOpenDialog()
	{
		Talk();
		DialogCloseTrigger close = GameObject.Find("DialogCloser").GetComponent<DialogCloseTrigger>();
		// Closing an open dialog restarts the walk and plays scroll_close. Once closed, a second
		// activation 1 s later does not play it again.
		close.DoActivateTrigger();
		Engine.Step();
		Assert.True(Walking);
		Assert.False(Manager.DialogIsShowing);
		Assert.True(Scroll.animation.IsPlaying("scroll_close"));

		Engine.Run(1f);
		close.DoActivateTrigger();
		Engine.Step();
		Assert.False(Scroll.animation.IsPlaying("scroll_close"));
	}

	[Fact]
	public void MenuHidesTheScrollOfAShowingDialogAndResumeBringsItBackIdling()
	{
		Talk();
		Engine.Run(2f);
		// Menu hides the scroll and the dialog GUI at once. Pointing at (300, 450) and pressing
		// Use resumes, and the scroll comes back already idling rather than opening again.
		Press("Menu");
		Assert.False(Scroll.active);
		Assert.False(DialogGUI.Instance.EnableGUI);
		Engine.Run(0.1f);
		Point(300, 450);
		Press("Use");
		Engine.Step();
		Assert.True(Scroll.active);
		Assert.True(Scroll.animation.IsPlaying("scroll_idle"));
	}

	[Fact]
	public void APromptShowsItsBoxTextAndIcon()
	{
		Load(Scenes.FirstLevel);
		PromptTrigger prompt = new GameObject("Prompt").AddComponent<PromptTrigger>();
		// The prompt turns the dialog GUI back on and draws an empty-text box at (832, 1100),
		// sized 328 by 80. Its text is at the same x and the 64-wide icon at x 1088.
		prompt.centerText = new CenterText { enable = true, text = "Press Use", icon = Scenes.Art("use_icon", 64, 64) };
		prompt.outgoingTargets = new Object[0];
		DialogGUI.Instance.EnableGUI = false;
		Engine.Step();
		prompt.DoActivateTrigger();
		Engine.Step();
		Assert.True(DialogGUI.Instance.EnableGUI);
		Assert.Equal(new Rect(832, 1100, 328, 80), Slot("").rect);
		Assert.Equal(832f, Slot("Press Use").rect.x);
		Assert.Equal(1088f, GUI.drawn.Find(r => r.texture == "use_icon").rect.x);
	}

	[Fact]
	public void TheNpcWalksItsWaypointsAndFacesThePlayerWhileTalking()
	{
		Load(Scenes.FirstLevel);
		Vector3 start = Npc.transform.position;
		Engine.Step();
		// The NPC moves 0.05 on its first step, faces -x by 5.5 s, then turns toward -z and walks.
		Assert.Equal(0.05f, Vector3.Distance(start, Npc.transform.position), 3);
		Engine.Run(5.5f);
		Assert.Equal(new Vector3(-1, 0, 0), Npc.transform.forward, new VectorNear());
		Engine.Run(1.5f);
		Assert.True(Npc.transform.forward.z < -0.9f);
		Assert.True(Npc.animation.IsPlaying("walk"));

		// With the player 2 units to its -z side, the NPC stops within 2 s, plays idle and faces
		// -z, toward the player.
		Player.transform.position = Npc.transform.position + new Vector3(0, 0, -2);
		Engine.Run(2f);
		Vector3 stopped = Npc.transform.position;
		Engine.Run(1f);
		Assert.Equal(stopped, Npc.transform.position);
		Assert.True(Npc.animation.IsPlaying("idle"));
		Assert.True(Npc.transform.forward.z < -0.99f);
	}

	[Fact]
	public void TwoWaypointsThatPointAtEachOtherAreWalkedToAndFro()
	{
		Load(Scenes.FirstLevel);
		GameObject first = GameObject.Find("Waypoint0"), second = GameObject.Find("Waypoint1");
		// Each waypoint lists only the other. The NPC is near the first after 6.5 s, and 2 s later
		// it is over 5 units away and still walking.
		first.GetComponent<Waypoint>().wptList = new GameObject[] { second };
		second.GetComponent<Waypoint>().wptList = new GameObject[] { first };
		Engine.Run(6.5f);
		Assert.True(Vector3.Distance(Npc.transform.position, first.transform.position) < 1.5f);
		Engine.Run(2f);
		Assert.True(Vector3.Distance(Npc.transform.position, first.transform.position) > 5f);
		Assert.True(Walking);
	}

	/// <summary>
	/// Every vector gets the same hash, so Equals with its 0.15 tolerance decides each comparison.
	/// </summary>
	class VectorNear : System.Collections.Generic.IEqualityComparer<Vector3>
	{
		public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.15f; }
		public int GetHashCode(Vector3 v) { return 0; }
	}

	[Fact]
	public void PagesJoinTheirLinesAndCountOnlyNonNegativePages()
	{
		DialogPage page = new DialogPage();
		// A null line becomes an empty line, and every line ends in a newline; carriage returns
		// are removed so the check does not depend on the line ending. Page 0 counts as a page,
		// while -2 does not.
		page.lines = new string[] { "one", null, "three" };
		Assert.Equal("one\n\nthree\n", page.GetAllText().Replace("\r", ""));
		page.leftButton.goToPage = 0;
		page.rightButton.goToPage = -2;
		Assert.True(page.HasLeftPage());
		Assert.False(page.HasRightPage());
		Assert.True(page.leftButton.HasPage());
		Assert.False(page.rightButton.HasPage());
	}

	[Fact]
	public void PositiveAndNegativeTriggersFireOnlyTheirButtonsObject()
	{
		Load(Scenes.FirstLevel);
		DialogPage page = new DialogPage();
		page.rightButton.ToBeTriggered = Scenes.Flash("Right", Player);
		page.leftButton.ToBeTriggered = Scenes.Flash("Left", Player);
		page.centerButton.ToBeTriggered = Scenes.Flash("Centre", Player);
		Engine.Step();
		// The positive trigger fires the right button's object, and the negative trigger the left
		// button's; neither fires the centre button's object.
		page.ActivatePositiveTrigger();
		Engine.Step();
		Assert.True(page.rightButton.ToBeTriggered.renderer.enabled);
		Assert.False(page.leftButton.ToBeTriggered.renderer.enabled);
		page.ActivateNegativeTrigger();
		Engine.Step();
		Assert.True(page.leftButton.ToBeTriggered.renderer.enabled);
		Assert.True(page.rightButton.ToBeTriggered.renderer.enabled);
		Assert.False(page.centerButton.ToBeTriggered.renderer.enabled);
	}

	[Fact]
	public void AWaypointGivesItsFirstEntryWhenNotRandom()
	{
		Waypoint waypoint = new GameObject("Waypoint").AddComponent<Waypoint>();
		GameObject first = new GameObject("First"), second = new GameObject("Second");
		waypoint.wptList = new GameObject[] { first, second };
		// Without randomness, getNextWpt returns the first entry on every call.
		waypoint.returnRandomWpt = false;
		Assert.Same(first, waypoint.getNextWpt());
		Assert.Same(first, waypoint.getNextWpt());
	}
}
