/*
 * Holds the tuning for one attack in a combo: its damage, animation name, speed and layer, plus
 * the wait before damage lands, before the animation ends and before returning to idle. Being
 * serializable, it is edited inline in the inspector of the component that holds it, and each
 * property reads and writes its public field without checks.
 */
using UnityEngine;

[ System.Serializable]
[AddComponentMenu("ESE Player/Player Attack Combo")]
public class ComboAttack
{
	public int attackDamage = 20;
	public string attackAnimation = "punch1";
	public float timeBeforeDamage = 0.1f;
	public float timeBeforeAnimationEnds = 0.6f;
	// this might be seen as the cooldown which is when the player gets ready for the next attack in a Combo
	public float attackTimeBeforeIdle = 1.0f;
	public float attackAnimationSpeed = 1.5f;
	public int animationLayer = 15;
	
	public int AttackDamage {
		get{ return attackDamage; }
		set{ attackDamage = value; }
	}
	
	public string AttackAnimation {
		get{ return attackAnimation; }
		set{ attackAnimation = value; }
	}
	
	public float TimeBeforeDamage {
		get{ return timeBeforeDamage; }
		set{ timeBeforeDamage = value; }
	}
	
	public float TimeBeforeAnimationEnds {
		get{ return timeBeforeAnimationEnds; }
		set{ timeBeforeAnimationEnds = value; }
	}
	
	public float AttackTimeBeforeIdle {
		get{ return attackTimeBeforeIdle; }
		set{ attackTimeBeforeIdle = value; }
	}
	
	public float AttackAnimationSpeed {
		get{ return attackAnimationSpeed; }
		set{ attackAnimationSpeed = value; }
	}
	
	public int AnimationLayer {
		get{ return animationLayer; }
		set{ animationLayer = value; }
	}
}
