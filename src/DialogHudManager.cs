/*
 * Runs a dialog as chained coroutines: StartPrintToScreen activates the scroll, plays its opening
 * for one second, then types page 0 letter by letter into DialogGUI's text. When a page's lines
 * are done, the labels of its shown buttons go into DialogGUI's CenterText slots and Update waits
 * for input. A chosen button either jumps to another page or, with goToPage -1, starts
 * StopPrintToScreen, and may message a GameObject. The state flags let triggers refuse to start a
 * dialog that is showing or closing, and let Update ignore input while opening.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The main script that executes the dialog.
/// It will know about the dialog scroll. It will know about the audio source.
/// </summary>
[AddComponentMenu("ESE Interface/Dialog Manager")]
[RequireComponent(typeof(DialogGUI))]
public class DialogHudManager : MonoBehaviour {
	public AudioClip openSound;
	public AudioClip closeSound;
	public AudioSource textPrintingAudioSource;
	public Transform dialogScroll;
	/// <summary>
	/// Seconds waited after each letter; a skip takes effect at the next letter.
	/// </summary>
	public float timeBetweenLetters = 0.03f; //30 ms delay between each letter
	
	private bool dialogIsShowing = false;
	private bool dialogIsOpening = false;
	private bool dialogIsClosing = false;
	private bool textIsPrinting = false;
	private bool pageIsFinished = false;
	
	/// <summary>
	/// Set by pressing Use while text prints; PrintLineToScreen then shows the whole page at once,
	/// and PrintPageToScreen clears it when the page ends.
	/// </summary>
	private bool displayEverything = false;
	
	private DialogPage[] pages;
	private DialogPage currentPage = null;
	
	#region Properties
	public Transform DialogScroll {
		get {
			return dialogScroll;
		}
		set {
			dialogScroll = value;
		}
	}
	
	public bool DialogIsShowing {
		get {
			return dialogIsShowing;
		}
		set {
			dialogIsShowing = value;
		}
	}
	
	public bool DialogIsOpening {
		get {
			return dialogIsOpening;
		}
		set {
			dialogIsOpening = value;
		}
	}
	
	public bool DialogIsClosing {
		get {
			return dialogIsClosing;
		}
		set {
			dialogIsClosing = value;
		}
	}
	
	public bool TextIsPrinting {
		get {
			return textIsPrinting;
		}
		set {
			textIsPrinting = value;
		}
	}

	public bool DisplayEverything {
		set {
			displayEverything = value;
		}
		get {
			return displayEverything;
		}
	}
	#endregion
	
	#region Singleton
	
	private static DialogHudManager instance;
	
	public static DialogHudManager Instance {
		get {
			if(instance == null) {
				instance = (DialogHudManager) FindObjectOfType(typeof(DialogHudManager));
				if(!instance)
					Debug.LogWarning("DialogHudManager could not find itself!!");
			} 
			return instance;
		}
	}
	#endregion
	
	#region Awake
	public void Awake() {
		if(!DialogScroll) {
			Debug.LogError("You need to attach the DialogScroll");
		}
		// The scroll starts hidden; StartPrintToScreen activates it.
		DialogScroll.gameObject.SetActiveRecursively(false);
	}

	//This function is called when loading a level,
	//and basically we reset everything when that happens.
	public void OnLevelWasLoaded() {
		DialogScroll.gameObject.SetActiveRecursively(false);
	}
	#endregion

	#region OnSceneUnload
	public void OnApplicationQuit() {
		// Clears the cached instance so the next lookup searches the scene again.
		instance = null;
	}
	#endregion
	
	#region Update
	public void Update () {
		// Input is ignored during the opening animation and whenever no dialog shows.
		if(!DialogIsOpening && DialogIsShowing) {
			bool useButton = InputButton.ButtonDown(ButtonNames.Use);
			// Use while text prints only asks for the full page, and button choices wait until the
			// page has finished.
			if(textIsPrinting && useButton) {
				DisplayEverything = true;
			} else if(pageIsFinished) {
				CheckButtonPressed(useButton);
			}
		}
	}
	#endregion
	
	#region ActivateTriggers
	
	void CheckButtonPressed(bool useButton) {
		//get the buttons.
		DialogButton rightButton = currentPage.rightButton;
		DialogButton centerButton = currentPage.centerButton;
		DialogButton leftButton = currentPage.leftButton;
						
		// Use takes the right button if shown, Block takes the left, and the center branch acts on
		// Use only when the right button is hidden, so the right button wins a shared Use press.
		if(rightButton.show && useButton == true) {
			GoToPageFromButton(rightButton);
		} else if(leftButton.show && InputButton.ButtonDown(ButtonNames.Block)) {
			GoToPageFromButton(leftButton);
		} else if(centerButton.show) {
			if(useButton) {
				GoToPageFromButton(centerButton);
			}
		}				
	}
	
	private void GoToPageFromButton(DialogButton button) {
		int numPage = button.goToPage;
		// -1 closes the dialog; any other value is an index into pages.
		if(numPage == -1) {
			StartCoroutine(StopPrintToScreen());
		} else {
			// StartCoroutine runs the page coroutine up to its first yield, so the new page is
			// already current when the trigger message below goes out.
			StartCoroutine(PrintPageToScreen(numPage));
		}
		GameObject go = button.ToBeTriggered;
		if(go) {
			go.SendMessage("DoActivateTrigger");
		}
	}
	#endregion
	
	#region StartPrintToScreen	
	public IEnumerator StartPrintToScreen(DialogPage[] pages) {
		DialogScroll.gameObject.SetActiveRecursively(true);
		// Kept for PageStarting, which indexes into it for every later page jump.
		this.pages = pages;
		DialogIsShowing = true;
		// Page 0 waits for the opening, so DialogIsOpening blocks input for that second.
		yield return StartCoroutine(PlayOpenAnimation());
		yield return StartCoroutine(PrintPageToScreen(0));
	}
	#endregion
	
	public IEnumerator PlayOpenAnimation () {
		DialogIsOpening = true;
		if(!DialogScroll) {
			Debug.LogWarning("Could not find the DialogScroll!");
		} else if(DialogScroll) {
			if(openSound) {
				AudioSource.PlayClipAtPoint(openSound, transform.position);
			}
			DialogScroll.animation.enabled = true;
			DialogScroll.animation.Play("scroll_open");
			//nice trick to also loop immediately after the scroll is open
			DialogScroll.animation.PlayQueued("scroll_idle", QueueMode.CompleteOthers);
			DialogScroll.animation["scroll_idle"].wrapMode = WrapMode.Loop;
		}
		//wait until the previous animation is done
		yield return new WaitForSeconds(1);
		
		DialogIsOpening = false;
	}
	
	private void PageStarting(int page) {
		pageIsFinished = false;
		currentPage = pages[page];
		if(DialogIsShowing) {
			DialogGUI dialogGUI = DialogGUI.Instance;
			DialogPortrait portraitToShow = currentPage.portrait;
			// Both portraits are cleared first so only the side named by the current page shows.
			dialogGUI.leftPortrait.EnablePortrait = false;
			dialogGUI.rightPortrait.EnablePortrait = false;
			if(portraitToShow != null) {
				if(portraitToShow.displayOnTheRight) {
					dialogGUI.rightPortrait.portrait = portraitToShow;
					dialogGUI.rightPortrait.EnablePortrait = true;
				} else {
					dialogGUI.leftPortrait.portrait = portraitToShow;
					dialogGUI.leftPortrait.EnablePortrait = true;
				}
			}
			// Button labels stay hidden until PageFinished turns on the shown ones.
			dialogGUI.rightText.Enable = false;
			dialogGUI.leftText.Enable = false;
			dialogGUI.centerText.Enable = false;
		}
	}
	
	public IEnumerator PrintPageToScreen(int page) {
		PageStarting(page);
		string[] lines = currentPage.lines;
		// Each page starts from empty text; PrintLineToScreen adds to it line by line.
		DialogGUI.Instance.DialogText = "";
		for(int currentLine = 0; currentLine < lines.Length; ++currentLine) {
			// The typing sound plays per line and is stopped after each line ends.
			if(textPrintingAudioSource) {
				textPrintingAudioSource.Play();
			}
			
			yield return StartCoroutine(PrintLineToScreen(lines, currentLine));
			
			if(textPrintingAudioSource && textPrintingAudioSource.isPlaying) {
				textPrintingAudioSource.Stop();
			}
		}
		// Resetting DisplayEverything lets the next page type normally again.
		TextIsPrinting = false;
		DisplayEverything = false;
		PageFinished(currentPage);
	}
	
	private IEnumerator PrintLineToScreen(string[] lines, int currentLine) {
		//print every single char
		foreach(char letter in lines[currentLine]) {
			if(DialogIsShowing) {
				TextIsPrinting = true;
				DialogGUI.Instance.EnableDialogText = DialogIsShowing;
				if(DisplayEverything) {
					DialogGUI.Instance.DialogText = currentPage.GetAllText();
					break;
				} else {
					DialogGUI.Instance.DialogText += letter;
					yield return new WaitForSeconds(timeBetweenLetters);
				}
			}
		}
		DialogGUI.Instance.DialogText += "\n";
	}
	
	private void PageFinished(DialogPage currentPage) {
		if(DialogIsShowing) {
			// This flag lets Update start checking the buttons.
			pageIsFinished = true;
			
			ShowButtons(currentPage);
		}
	}
	
	private void ShowButtons(DialogPage currentPage) { 
		DialogGUI dialogGUI = DialogGUI.Instance;
		
		DialogButton rightButton = currentPage.rightButton;
		CenterText rightText = dialogGUI.rightText;
		ShowButton(rightButton, rightText);
		
		DialogButton leftButton = currentPage.leftButton;
		CenterText leftText = dialogGUI.leftText;
		ShowButton(leftButton, leftText);
		
		DialogButton centerButton = currentPage.centerButton;
		CenterText centerText = dialogGUI.centerText;
		ShowButton(centerButton, centerText);
	}
	
	private void ShowButton(DialogButton button, CenterText centerText) {
		// A hidden button leaves its slot disabled, since PageStarting turned all three off.
		if(button.show) {
			centerText.Text = button.buttonText;
			centerText.Enable = true;
		}
	}
	
	public IEnumerator StopPrintToScreen () {
		DialogIsClosing = true;
		// Clearing DialogIsShowing first makes running print coroutines stop adding letters and
		// keeps PageFinished from showing buttons.
		DialogIsShowing = false;
		
		DialogGUI dialogGUI = DialogGUI.Instance;
		dialogGUI.EnableDialogText = false;
		dialogGUI.leftText.enable = false;
		dialogGUI.centerText.enable = false;
		dialogGUI.rightText.enable = false;
		dialogGUI.rightPortrait.EnablePortrait = false;
		dialogGUI.leftPortrait.EnablePortrait = false;
		
		//Wait until the HudGui is fully disabled.
		yield return new WaitForEndOfFrame();
		dialogGUI.DialogText = null;
		
		DialogIsClosing = false;
		PlayCloseAnimation();
	}
	
	public bool PlayCloseAnimation () {
		if(!DialogScroll) {
			Debug.LogWarning("Could not find the Dialog Scroll!");
		} else {
			if(closeSound) {
				AudioSource.PlayClipAtPoint(closeSound, transform.position);
			}
			DialogScroll.animation.Stop();
			// Stops the looping idle clip first, and returns whether the close clip could start.
			return DialogScroll.animation.Play("scroll_close");
		}
		return false;
	}
}
