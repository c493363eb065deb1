using UnityEngine;

[System.Serializable]

/** 
This class is used to hold texture, and position information for a dialog portriat.
*/
public class HudPortrait {
	/// <summary>
	/// Screen position and visibility flag for one dialog portrait; the fields are public so they
	/// can be serialized.
	/// </summary>
	public DialogPortrait portrait;
	public int portraitX;
	public int portraitY;	
	public bool enablePortrait;
	
	/// <summary>
	/// The portrait starts disabled and has no portrait assigned.
	/// </summary>
	public HudPortrait (int portraitX, int portraitY) {
		this.portraitX = portraitX;
		this.portraitY = portraitY;
	}
	
	public bool EnablePortrait {
		get {
			return enablePortrait;
		}
		set {
			enablePortrait = value ;
		}
	}
}
