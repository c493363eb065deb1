/*
 * When activated without a target, asks the PlayerStatusManager singleton to select the item
 * configured in itemToSelect.
 */
using UnityEngine;

[AddComponentMenu("GALNENIX Triggers/Trigger Item Select")]
public class TriggerItemSelect : Trigger {

	public SelectedItemType itemToSelect	=	SelectedItemType.None;
	
	protected override void ActivateTrigger() {
		PlayerStatusManager.Instance.selectItem( itemToSelect );	//Tuned for singleton implementation..
	}
}
