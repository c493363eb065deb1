using UnityEngine;

[AddComponentMenu("GALNENIX Triggers/Trigger Counter")]
public class TriggerCounter : Trigger {
	public int countToAdd = 1;
			
	protected override void ActivateTrigger(Object target) {
		GameObject gameTarget = target as GameObject;
		//check if target exists, and attempt to find the counter being targeted
		if(gameTarget) {
			Trigger targetTrigger = gameTarget.GetComponent<Trigger>();
			if(targetTrigger) {
				targetTrigger.triggerCount += countToAdd;
				// Example: countToAdd 1 and maxTriggerCount 3 make the third activation fire the
				// target after its own delay.
				if(targetTrigger.triggerCount >= targetTrigger.maxTriggerCount) {
					targetTrigger.DoActivateTriggerWithDelay(targetTrigger.delay);
				}
			}
		}
	}
}
