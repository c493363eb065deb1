/*
 * Rejects damage while the character is invulnerable or blocking, and otherwise passes it to
 * RemoveHealth.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterState))]
[AddComponentMenu("GALNENIX Character/Character Damage")]
public class CharacterDamage : ReceiveDamage
{
	protected CharacterState charState;
	
	// Use this for initialization
	public virtual void Start ()
	{
		charState = GetComponent<CharacterState>();
	}
	
	//deal damage to the character
	protected override bool ApplyDamage (int damage)
	{
		// Because of short-circuiting, RemoveHealth is not reached while protected.
		return (!charState.Invulnerable && !charState.Blocking &&  ApplyDamageToCharacter(damage));
	}
	
	private bool ApplyDamageToCharacter (int damage)
	{
		return RemoveHealth (damage);
	}
	
	/// <summary>
	/// Returns false unless a subclass overrides it.
	/// </summary>
	protected virtual bool RemoveHealth (int health)//virtual
	{
		return false;
	}

}
