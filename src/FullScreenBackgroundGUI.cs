using UnityEngine;

/** 
This GUI class provides a display of a loading screen spanning across the whole screen.
*/
[AddComponentMenu("ESE Interface/FullScreenBackgroundGUI GUI")]
public class FullScreenBackgroundGUI : AbstractGameGUI {
	
	// image used to display background
	public Texture2D fullScreenImage ;
	
	// alpha of the fadin fadeout
	private float fullScreenAlpha = 1 ;
	
	// alpha of the fadin fadeout
	public float FullScreenAlpha {
		get {
			return fullScreenAlpha;
		}
		set {
			 fullScreenAlpha = value;
		}
	}
	
	/// <summary>
	/// Starts hidden; other GUIs enable it when they need a full-screen image.
	/// </summary>
	public void Start () {
		EnableGUI = false ;
	}
		
	public override void OnMenuPressed()   {
		
	}
	
	public override bool PauseWhenEnabled()   {
		return false ;
	}
	
	protected override void CreateGUI()   {
		
	}
	
	/// <summary>
	/// Drawn before the GUI is created so it lies beneath whatever the other GUIs draw in the same
	/// pass.
	/// </summary>
	protected override void BeforeGUICreated()   {
 		DrawLoadingScreen ();
	}
	
	private void DrawLoadingScreen ()   {
		// GUI.color stays set after this call, so the alpha also tints anything drawn after it.
		Color subduedWhiteWithAlpha  = new Color(1.0f, 1.0f, 1.0f, fullScreenAlpha);
		GUI.color = subduedWhiteWithAlpha;
		GUIStyle background = new GUIStyle ();
		background.normal.background = fullScreenImage;
		Rect bgRect = new Rect(0, 0, Screen.width, Screen.height);
		GUI.Label (bgRect, "", background);
	}
		
	public override void ResetGUI()   {}
	
	protected override void AfterGUICreated()   {}	
	
	protected override void UpdateEnabledGUI()   {}
}
