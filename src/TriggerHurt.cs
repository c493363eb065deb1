using UnityEngine;

[AddComponentMenu("GALNENIX Triggers/Trigger Hurt")]
public class TriggerHurt : Trigger {
	public int hurtAmount = 5;
	public DamageType damageType = DamageType.Explosion;
			
	protected override void ActivateTrigger(Object target) {
		GameObject gameTarget = target as GameObject;
		//check if target exists, and send the player an ApplyDamage Message
		if(gameTarget) {		
			// SendMessageUpwards reaches the target and each of its parents; DontRequireReceiver
			// stops Unity logging an error when nothing handles the message.
			switch(damageType) {
			//explosion damage
			case DamageType.Explosion:
				gameTarget.SendMessageUpwards("ApplyExplosionDamage", hurtAmount, SendMessageOptions.DontRequireReceiver);
				break;
			//falling damage
			case DamageType.Falling:
				gameTarget.SendMessageUpwards("ApplyFallingDamage", hurtAmount, SendMessageOptions.DontRequireReceiver);
				break;
			//melee damage
			case DamageType.Melee:
				gameTarget.SendMessageUpwards("ApplyMeleeDamage", hurtAmount, SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
	}
}
