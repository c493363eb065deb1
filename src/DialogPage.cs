using UnityEngine;
using System.Text;

/// <summary>
/// Dialog page.
/// </summary>
/// <description>
/// Makes it easier to construct dialogs between characters
/// seamlessly. When arrays of pages are given to the 
/// DialogManager, it will chain the different pages and go from
/// one to another seamlessly.
/// </description>
[System.Serializable]
public class DialogPage {
	
	/// <summary>
	/// Dialog text.
	/// Each element of the array is one line. Somehow,
	/// "\n" plays what's already loaded, and GameObjects
	/// in front of the DialogScroll clip the dialogtext,
	/// so a new array element oughta be created for each
	/// new line. Maximum four lines are recommended. Faster
	/// characters means that the dialog can be skipped faster.
	/// </summary>
	public string[] lines = new string[5];
	public DialogPortrait portrait = new DialogPortrait();
	public DialogButton rightButton = new DialogButton("Next");
	public DialogButton centerButton = new DialogButton("Buy");
	public DialogButton leftButton = new DialogButton("Back");
	
	public string GetAllText() {
		StringBuilder text = new StringBuilder();
		for(int i = 0; i < lines.Length; ++i) {
			// A null line is appended as an empty line.
			text.AppendLine(lines[i]);
		}
		return text.ToString();
	}
	
	public bool HasLeftPage() {
		if(leftButton.goToPage >= 0) {
			return true;
		} else {
			return false;
		}
	}
	
	public bool HasRightPage() {
		if(rightButton.goToPage >= 0) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Activates the game object the dialog sends to the left button.
	/// It does so by calling the method of the gameobject "DoActivateTrigger".
	/// </summary>
	public void ActivateNegativeTrigger() {
		if(leftButton.ToBeTriggered) {
			leftButton.ToBeTriggered.SendMessage("DoActivateTrigger");
		}		
	}
	
	/// <summary>
	/// Activates the game object the dialog sends to the right button.
	/// It does so by calling the method of the gameobject "DoActivateTrigger".
	/// </summary>
	public void ActivatePositiveTrigger() {
		if(rightButton.ToBeTriggered) {
			rightButton.ToBeTriggered.SendMessage("DoActivateTrigger");
		}		
	}
}
