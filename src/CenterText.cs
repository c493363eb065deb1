using UnityEngine;

[System.Serializable]
public class CenterText {
	public bool enable;
	public string text;
	public int posX;												//This is to allow for diferent positions
	public int posY = 1100;
	public int width = 256;
	public int height = 80;
	public Texture2D icon;											//To display icons
	public IconSide iconSide = IconSide.Right;
	
	public bool Enable {
		set {
			enable = value;
		}
		get {
			return enable;
		}
	}
	
	public string Text {
		set {
			text = value;
		}
		get {
			return text;
		}
	}

	public Texture2D Icon {
		set {
			icon = value;
		}
		get {
			return icon;
		}
	}
	
	public void Show(float nativeVerticalResolution) {
		//To make sure the box is inside the view
		float nativeSpaceWidth = nativeVerticalResolution / Screen.height * Screen.width;
		const int ICON_SPACE = 8;
		// Centres the box horizontally in native space, then shifts by posX. Example: native
		// height 1200 on a 1920x1080 screen gives about 2133 wide, so a 256 box with posX 0 starts
		// near 938.
		float posX = (nativeSpaceWidth/2) - (width/2) + this.posX;
		// With an icon the box grows by the 64px icon plus 8px of spacing, e.g. 256 becomes 328.
		int totalWidth = width + ( (icon == null)?	0 : 64 + ICON_SPACE);								//icon is a square 64px in size
		
		Rect area = new Rect(posX, posY, totalWidth, height);					//the width and height of the box are almost constant
		// The background is drawn in its own group before the content, so the text and icon draw
		// on top of it.
		GUI.BeginGroup(area);	
		Rect backArea = new Rect(0, 0, totalWidth, height);
		GUI.Box(backArea, "", "CenterText");
		GUI.EndGroup();
		
		//since icons can be on either side,
		
		Rect spotArea = new Rect(posX, posY, totalWidth, height);				//the width and height of the box are almost constant
		GUI.BeginGroup(spotArea);
		
		int posLeft = 0;
		// A left icon pushes the text 64px right; with no icon the text starts at 0.
		if(iconSide == IconSide.Left && Icon) {
			Rect IconArea = new Rect(ICON_SPACE, 8, 64, 64);
			GUI.Box(IconArea, Icon);
			posLeft = 64;
		}
		
		Rect textArea = new Rect(posLeft, 0, width, height);
		GUI.Box(textArea, text);
		
		if(iconSide == IconSide.Right && Icon) {
			Rect IconArea = new Rect(width, 8, 64, 64);
			GUI.Box(IconArea, Icon);
		}
		
		GUI.EndGroup();
	}
}
