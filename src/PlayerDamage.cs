/*
 * The player version of CharacterDamage: each removal flashes the hurt effect and forwards the
 * amount to the PlayerStatusManager singleton, returning true.
 */
using UnityEngine;


[AddComponentMenu("ESE Player/Player Damage")]

public class PlayerDamage : CharacterDamage
{
	public Transform hurtFlash;
	
	protected override bool RemoveHealth (int health)
	{
		ShowHurtFlash();
		PlayerStatusManager playerStatus = PlayerStatusManager.Instance;
		playerStatus.RemoveHealth(health);
		return true;
	}	
	
	void ShowHurtFlash ()
	{
		if (hurtFlash != null) {
			// No error is raised if nothing handles DoActivateTrigger.
			hurtFlash.SendMessage("DoActivateTrigger", SendMessageOptions.DontRequireReceiver);
		}
	}		
}
