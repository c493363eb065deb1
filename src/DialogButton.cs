using UnityEngine;

[System.Serializable]
public class DialogButton {
	public string buttonText;										//text displayed in the button
	public GameObject ToBeTriggered;								//if this button is pressed it will trigger this object
	public int goToPage = -1;										//after this button is activated, it will go to a particular page. Defaults to -1 corresponding to end the dialog. 
	public bool show = true;										//if it is deactivated, it won't appear in the GUI
	
	public DialogButton(string text) {
		buttonText = text;
	}
	
	/// <summary>
	/// Only non-negative page numbers count as pages; -1 and any other negative value mean no page.
	/// </summary>
	public bool HasPage() {
		if(goToPage >= 0) {
			return true;
		} else {
			return false;
		}
	}
	
}
