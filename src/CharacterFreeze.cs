/*
 * Lets the toggle trigger read and set the Freezing flag of a target's CharacterState, either on
 * the target alone or across its hierarchy.
 */
using UnityEngine;
	
[AddComponentMenu("ESE Triggers/Freeze Character")]
public class CharacterFreeze : TriggerToggle
{
	protected override bool GetCurrent(GameObject target)
	{
		if (target)
		{
			CharacterState characterState = target.GetComponent<CharacterState>();

			if (characterState)
			{
				return characterState.Freezing;
			}
		}
		
		// A null target, or one without a CharacterState, reads as not frozen.
		return false;
	}
	
	protected override void SetCurrent(GameObject target, bool current)
	{
		if (target)
		{
			CharacterState characterState = target.GetComponent<CharacterState>();

			if (characterState)
			{
				characterState.Freezing = current;
			}
		}
	}
	
	protected override void ToggleChildren(GameObject target, bool current)
	{
		if (target)
		{
			// GetComponentsInChildren includes the target itself, so its own state changes along
			// with its descendants'.
			CharacterState[] characterStates = target.GetComponentsInChildren<CharacterState>();

			foreach (CharacterState characterState in characterStates)
			{
				characterState.Freezing = current;
			}
		}
	}
}
