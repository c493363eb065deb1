using UnityEngine;

[AddComponentMenu("ESE Triggers/Dialog Trigger")]
public class DialogTrigger : Trigger {
	//array of pages
	public DialogPage[] pages = new DialogPage[] { new DialogPage() };
	
	protected override void ActivateTrigger (Object target)
	{
		GameObject go = target as GameObject;
		if(go) {
			// The target is told before the dialog starts, and receivers are optional.
			go.SendMessage("DidOpenDialog", SendMessageOptions.DontRequireReceiver);
		}
		ActivateTrigger();
	}
	
	protected override void ActivateTrigger () {
		//only if nothing was playing yet, start to play it
		DialogHudManager dialogManager = DialogHudManager.Instance;
		// Blocks restarts while the dialog is showing or during the one frame in which it closes.
		if(!dialogManager.DialogIsShowing && !dialogManager.DialogIsClosing) {
			StartCoroutine(dialogManager.StartPrintToScreen(pages));
		}
	}
	
}
