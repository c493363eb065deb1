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
	
	protected override void ActivateTriggers () {
		DialogHudManager dialogManager = DialogHudManager.Instance;
		if(pageNumber == -1) {
			StartCoroutine(dialogManager.StopPrintToScreen());
		} else {
			StartCoroutine(dialogManager.PrintPageToScreen(pageNumber));
		}
		// The page change starts first; then the base fires this trigger's own targets.
		base.ActivateTriggers();
	}
}
