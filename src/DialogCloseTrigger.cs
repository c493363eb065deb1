/*
 * Ends a showing dialog, first sending a GameObject target DidCloseDialog, which needs no
 * receiver.
 */
using UnityEngine;

/// <summary>
/// Ends dialog.
/// </summary>

[AddComponentMenu("ESE Triggers/Dialog Trigger")]
public class DialogCloseTrigger : Trigger {
	
	protected override void ActivateTrigger(Object target) {
		GameObject go = target as GameObject;
		if(go) {
			go.SendMessage("DidCloseDialog", SendMessageOptions.DontRequireReceiver);
		}
		this.ActivateTrigger();
	}
	
	protected override void ActivateTrigger() {
		DialogHudManager dialogManager = DialogHudManager.Instance;
		// Only a showing dialog is stopped, so an activation after closing starts no further stop.
		if(dialogManager.DialogIsShowing) {
			StartCoroutine(dialogManager.StopPrintToScreen());
		}
	}
}
