using UnityEngine;

/// <summary>
/// Simply moves to another dialog page.
/// </summary>
[AddComponentMenu("ESE Triggers/Dialog Page Trigger")]
public class DialogPageTrigger : Trigger {
	/// <summary>
	/// A value of -1 closes the dialog; any other value must be a valid page index.
	/// </summary>
	public int pageNumber = 0;
	
	protected override void ActivateTrigger () {
		DialogHudManager dialogManager = DialogHudManager.Instance;
		if(pageNumber == -1) {
			StartCoroutine(dialogManager.StopPrintToScreen());
		} else {
			StartCoroutine(dialogManager.PrintPageToScreen(pageNumber));
		}
		// Chained triggers fire after the page change has been started.
		this.ActivateTriggers();
	}
}
