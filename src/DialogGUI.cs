/*
 * Draws the dialog HUD: CreateGUI paints the three CenterText button labels, the typed dialog text
 * and the left and right portraits, each only if its enable flag is set. DialogHudManager drives
 * it by writing those public fields and properties. Positions live in a native space whose height
 * is nativeVerticalResolution and whose width follows the screen's aspect ratio, and every x
 * offset is measured from the horizontal center. Opening the menu hides the GUI and, during a
 * dialog, the scroll, and re-enabling the GUI brings back only a scroll that the menu hid.
 */
using UnityEngine;

public class DialogGUI : AbstractGameGUI {
	
	/// <summary>
	/// Offsets are from the center, so -760 and 760 put the two portraits on opposite sides at the
	/// same height of 170.
	/// </summary>
	public HudPortrait leftPortrait = new HudPortrait(-760, 170);
	public HudPortrait rightPortrait = new HudPortrait(760, 170);
	public CenterText leftText = new CenterText();
	public CenterText centerText = new CenterText();
	public CenterText rightText = new CenterText();
	
	public int dialogTextY = 64;
	public int dialogTextWidth = 1280;
	public int dialogTextHeight = 720;
	
	public bool enableHUD = true;
	
	private string dialogText;
	private bool enableScrollText = false;
	
	#region Properties
	public string DialogText {
		get {
			return dialogText;
		}
		set {
			dialogText = value;
		}
	}
	
	public bool EnableDialogText {
		get {
			return enableScrollText;
		}
		set {
			enableScrollText = value;
		}
	}
	
	public bool EnableHUD { 
		get { return enableHUD; } 
		set { enableHUD = value; } 
	}
	#endregion
	
	#region Singleton
	
	//An incredibly simple implementation of a singleton
	private static DialogGUI instance;
	
	public static DialogGUI Instance {
		get {
			if(instance == null) {
				instance = (DialogGUI) FindObjectOfType(typeof(DialogGUI));
				if(!instance) {
					Debug.LogError("DialogGUI could not find itself!!");
				}				
			} 
			return instance;
		}
	}
	#endregion
	
	#region whenDialogOpens
	public override void OnMenuPressed() {
		EnableGUI = false;
		DialogHudManager dialogManager = DialogHudManager.Instance;
		bool scrollIsActive = dialogManager.DialogScroll.gameObject.active;
		// The scroll is hidden only while a dialog shows and the scroll is active, and the flag
		// records this so GuiGotEnabled restores only what the menu turned off.
		if(dialogManager.DialogIsShowing && scrollIsActive) {
			DialogHudManager.Instance.DialogScroll.gameObject.SetActiveRecursively(false);
			wasTurnedOffBymenu = true;
		}
	}
	
	private bool wasTurnedOffBymenu = false;
	protected override void GuiGotEnabled () {
		base.GuiGotEnabled();
		if(wasTurnedOffBymenu) {
			DialogHudManager.Instance.DialogScroll.gameObject.SetActiveRecursively(true);
			// After reactivation the scroll is put straight back into its looping idle clip rather
			// than replaying its opening.
			DialogHudManager.Instance.DialogScroll.animation.Play("scroll_idle");
			wasTurnedOffBymenu = false;
		}
	}
	
	
	public override void ResetGUI() {
	}
	#endregion
	
	#region Controls
	
	protected override void UpdateEnabledGUI() { }
	
	public override bool PauseWhenEnabled() { return false; }
	#endregion
	
	#region HUD-CreateMethods
	
	protected override void CreateGUI() {
		EnableCenterText(leftText);
		EnableCenterText(rightText);
		EnableCenterText(centerText);
		// PrintLineToScreen sets this while typing and StopPrintToScreen clears it, so the text
		// box exists only during a dialog.
		if(EnableDialogText) {
			this.ShowDialogText(DialogText);
		}
		EnablePortrait(leftPortrait);
		EnablePortrait(rightPortrait);
	}
	
		#region CenterText
		private void EnableCenterText(CenterText text) {
			if(text.Enable) {
				ShowCenterText(text);
			}
		}
		
		private void ShowCenterText(CenterText centerText) {
			centerText.Show(nativeVerticalResolution);
		}
		#endregion
		
	private void ShowDialogText(string text) {
		ShowText(text, dialogTextWidth, dialogTextHeight, 0, dialogTextY, "DialogText");
	}
	
	private void ShowText(string text, int width, int height, int posX, int posY, GUIStyle style) {
		//To make sure the box is inside the view
		float nativeSpaceWidth = nativeVerticalResolution / Screen.height * Screen.width;
		// width/2 is integer division, so odd widths round down; with native height 1080 on a
		// 1920x1080 screen, a 1280-wide box at posX 0 starts at 960 - 640 = 320.
		float posX_ = (nativeSpaceWidth/2) - (width/2) + posX;
		
		Rect area = new Rect(posX_, posY, width, height);					//the width and height of the box are almost constant
		GUI.BeginGroup(area);
		Rect textArea = new Rect(0, 0, width, height);
		GUI.Box(textArea, text, style);
		GUI.EndGroup();
	}
	
	#region Portraits
	
	private void EnablePortrait(HudPortrait hudPortrait) {
		if(hudPortrait.EnablePortrait) {
			// Reads portrait.picture, which PageStarting assigns before it enables a portrait.
			ShowPortrait(hudPortrait.portraitX, hudPortrait.portraitY, hudPortrait.portrait.picture);
		}
	}
	
	private void ShowPortrait(int posX, int posY, Texture2D texture) {
		const int PORTRAIT_WIDTH = 256;
		const int PORTRAIT_HEIGHT = 256;
		//To make sure the box is inside the view
		
		float nativeSpaceWidth = nativeVerticalResolution / Screen.height * Screen.width;
		// With native space 1920 wide, the 256 px portrait at -760 starts at 960 - 128 - 760 = 72,
		// and the one at 760 starts at 1592.
		float posX_ = (nativeSpaceWidth/2) - (PORTRAIT_WIDTH/2) + posX;
		
		Rect area = new Rect(posX_, posY, PORTRAIT_WIDTH, PORTRAIT_HEIGHT);
		GUI.BeginGroup(area);
		Rect picArea = new Rect(0, 0, PORTRAIT_WIDTH, PORTRAIT_HEIGHT);
		GUI.Box(picArea, texture);
		GUI.EndGroup();
	}

	#endregion
	
	#endregion
		
}
