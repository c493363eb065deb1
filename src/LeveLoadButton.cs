using UnityEngine;

/** 
This class is used to load another level/ menu screen.
*/
[AddComponentMenu("ESE Buttons/level Load Button")]
public class LeveLoadButton : AbstractButton {

	private string levelToLoad;
	
	private Texture2D loadingScreen ;
	
	public LeveLoadButton (int id, string name, string levelToLoad):base(id, name) {
		LevelToLoad = levelToLoad;
	}	
	
	public string LevelToLoad {
		get {
			return levelToLoad;
		}
		set {
			levelToLoad = value;
		}
	}
	
	public Texture2D LoadingScreen {
		get {
			return loadingScreen;
		}
		
		set {
			loadingScreen = value;
		}
	}
	
	/// <summary>
	/// Locks the cursor as a side effect. On web players the lock may need a click, so the press is
	/// refused until the lock holds.
	/// </summary>
	protected override bool isEventFirable ()   {
		Screen.lockCursor = true;
		bool isBlockedForMouse = Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;
		//if the user has to click to be able to lock the cursor then, this cannot be clicked right now
		if (isBlockedForMouse && !Screen.lockCursor) {
			return false ;
		}
		return true;
	}
	
		
	public override void EventFired ()   {
		LoadLevel ();
	}
	
	/// <summary>
	/// Without a HudManager in the scene, no level is loaded.
	/// </summary>
	public void LoadLevel ()   {
		HudManager hud = HudManager.Instance ;
		
		if (hud != null) {
			hud.ChangeLevel (LoadingScreen, LevelToLoad);
		}
	}
}
