/*
 * Lets the toggle trigger read and set the Invulnerable flag of a target's CharacterState, either
 * on the target alone or across its hierarchy.
 */
using UnityEngine;
	
[AddComponentMenu("ESE Triggers/Invulnerable Character")]
public class CharacterInvulnerable : TriggerToggle
{
	protected override bool GetCurrent(GameObject target)
	{
		if (target)
		{
			CharacterState characterState = target.GetComponent<CharacterState>();

			if (characterState)
			{
				return characterState.Invulnerable;
			}
		}
		
		// A null target, or one without a CharacterState, reads as vulnerable.
		return false;
	}
	
	protected override void SetCurrent(GameObject target, bool current)
	{
		if (target)
		{
			CharacterState characterState = target.GetComponent<CharacterState>();

			if (characterState)
			{
				characterState.Invulnerable = current;
			}
		}
	}
	
	protected override void ToggleChildren(GameObject target, bool current)
	{
		if (target)
		{
			// The target's own CharacterState is included along with those of its descendants.
			CharacterState[] characterStates = target.GetComponentsInChildren<CharacterState>();

			foreach (CharacterState characterState in characterStates)
			{
				characterState.Invulnerable = current;
			}
		}
	}
}
