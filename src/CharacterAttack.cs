using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("GALNENIX Player/Player Attack")]
public class CharacterAttack : MonoBehaviour
{
	/// <summary>
	/// Local offset of the hit sphere; DealDamage converts it to world space with TransformPoint.
	/// </summary>
	public Vector3 hitPosition;
	public float hitRadius;
	public float pushFactor;
	
	public float rboPushFactor;
	
	/// <summary>
	/// Always the attack at the current combo index, refreshed each time an attack starts.
	/// </summary>
	public ComboAttack queuedAttack;
	private bool queued;
	
	public ComboAttack[] groundComboAttacks;
	public ComboAttack[] airComboAttacks;
		
	private int comboMeter = 0;
	
	private float lastComboAttackTime;
	
	protected float attackTime;
	private float attackTimeBeforeIdle;
	
	protected float timeBeforeDamage;
	
	public ParticleEmitter bladeSparkle;
	public Renderer bladeTrail;
	
	public Transform hitFx;
	
	public Transform blockFx;
	
	public DamageType typeOfAttack;
	
	protected CharacterState charState;
	
	// Use this for initialization
	public void Start ()
	{
		ResetComboMeter();
		
		charState = GetComponent<CharacterState>();	
	}
	
	// Update is called once per frame
	public void Update ()
	{
		//if character is able to attack, check for attack button
		if (!charState.Freezing)
		{	
			// A press while attacking only sets the queue flag; the queued attack starts once the
			// current one finishes its animation.
			if (!HudManager.Instance.IsMenuEnabledForPause()
				&& !charState.Blocking 
				&& InputButton.ButtonDown(ButtonNames.Attack))
			{
				if (!charState.Attacking)
				{		
					StartCoroutine(Attack ());
				}
				else
				{
					queued = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Reads groundComboAttacks only, even in the air, and advances the meter, so the list must not
	/// be empty.
	/// </summary>
	private ComboAttack GetCurrentAttackCombo ()
	{
		//get the current attack in the combo
		ComboAttack currentAttackCombo = groundComboAttacks[comboMeter];
		//assign some stuff to animation events
		AnimationState attackingAnimation = animation[currentAttackCombo.AttackAnimation];
		attackingAnimation.layer = currentAttackCombo.AnimationLayer;
		attackingAnimation.speed = currentAttackCombo.AttackAnimationSpeed;
		attackingAnimation.wrapMode = WrapMode.Once;
		//add one to the combo meter to setup the next attack in the combo
		addOrResetComboMeter();
		//set the current queued attack to be the first attack
		queuedAttack = groundComboAttacks[comboMeter];
		
		return currentAttackCombo;
	}
	
	
	//if character is attacking, we can queue up the next attack in the combo
	//we need to specify a certain time limit to do this though
	//we check to see if our queued attack is in the combo time limit---
	//if it's not, reset the combo meter back to zero.
	//play the attack animation
	
	public IEnumerator Attack ()
	{
		// The combo carries on only if this attack comes within the previous attack's idle window
		// and the character is not blocking; otherwise it starts again at the first attack.
		if((lastComboAttackTime >= (Time.time - attackTimeBeforeIdle)) && !charState.Blocking)
		{
			
		}
		else
		{
			ResetComboMeter();
		}
		
		ComboAttack currentAttackCombo = GetCurrentAttackCombo();
		
		charState.Attacking = true;
		lastComboAttackTime = Time.time;
		animation.Play (currentAttackCombo.AttackAnimation);
		animation.Stop("idle");
		
		if(audio)
		{
			audio.Play();
		}
		
		if(bladeSparkle)
		{
			bladeSparkle.emit = true;
		}
		
		if(bladeTrail)
		{
			bladeTrail.enabled = true;
		}
		
		timeBeforeDamage = currentAttackCombo.timeBeforeDamage;
		
		attackTimeBeforeIdle = currentAttackCombo.AttackTimeBeforeIdle;
		
		StartCoroutine(startStoppingFx());
		
		// Damage lands timeBeforeDamage seconds after the animation starts, not at its start.
		yield return new WaitForSeconds(timeBeforeDamage);
		
		int damage = currentAttackCombo.AttackDamage;
		DealDamage(damage);
		
		//wait for the rest of the animation to play
		//calculate the time before the animation ends (in seconds)
		float timeBeforeAnimationEnds = currentAttackCombo.TimeBeforeAnimationEnds - timeBeforeDamage;
		//wait the time we calculated
		yield return new WaitForSeconds(timeBeforeAnimationEnds);
		
		// The idle window counts from the attack's start, so the time already spent is taken off;
		// with an idle time of 1.2 and an animation end at 0.6 it gives 0.6. A negative value
		// falls through at once.
		float finalWaitTime = attackTimeBeforeIdle - currentAttackCombo.TimeBeforeAnimationEnds;
		
		if(queued && !charState.Blocking && !charState.Freezing)
		{
			// The next attack starts before Attacking is cleared, so the check below leaves idle
			// alone during a combo.
			StartCoroutine (Attack ());
			queued = false;
		}
		else
		{
			// A press queued before a block or freeze is dropped, so a later attack does not chain it.
			queued = false;
			charState.Attacking = false;
		}
		
		yield return new WaitForSeconds (finalWaitTime);
		

		//only return back to idle if we are not attacking again
		if (!charState.Attacking)
		{
			//first crossfade to the idle
			animation.CrossFadeQueued ("idle", 2.0f);
		}
	}
	
	protected virtual IEnumerator startStoppingFx()
	{
		// Attack sets attackTimeBeforeIdle for the current combo entry before starting this.
		yield return new WaitForSeconds(attackTimeBeforeIdle);
		StopFx();
	}
	
	protected void StopFx()
	{
		//stop attack effects
		if(bladeSparkle)
		{
			bladeSparkle.emit = false;
		}
		if(bladeTrail)
		{
			bladeTrail.enabled = false;
		}
	}
	
	
	//add one to the combo meter, and if it reaches the limit, reset!
	private void addOrResetComboMeter()
	{
		comboMeter++;
		// The meter wraps to zero after the last entry, so the combo loops.
		if (comboMeter >= groundComboAttacks.Length)
		{
			ResetComboMeter();
		}
	}
	
	private void ResetComboMeter ()
	{
		comboMeter = 0;
	}
	
	
	private void DealDamage(int damage)
	{
		Vector3 pos = transform.TransformPoint(hitPosition); 
		Collider[] hit = Physics.OverlapSphere(pos, hitRadius);
		
		foreach (Collider col in hit)
		{
			//checking if the collider is not empty and it has a rigidbody for PhysX, can be from anything!
			if(col && col.rigidbody)
			{
				DealDamageToCollider(col, pos, damage);
			}
		}		
	}
	
	protected virtual void DealDamageToCollider (Collider hit, Vector3 attackPosition, int damage)
	{
		//first, find the point that the attack hits relative to the enemy character
		Vector3 closestPoint = hit.rigidbody.ClosestPointOnBounds(attackPosition);
		
		// The push runs from this character's origin to the nearest point on the target, so its
		// strength grows with distance.
		Vector3 pushDir = closestPoint - transform.position;
		
		
		CharacterController hitController = hit.GetComponent<CharacterController>();
		
		if (hitController)
		{
			PushCharacterController(hit, pushDir, closestPoint);
		}
		else if (hit.GetComponent<Rigidbody>())
		{
			AddForceToRigidBody(hit, pushDir);			
		}
		
		if(hitFx)
		{
			Instantiate(hitFx, closestPoint, transform.rotation);
		}
	
		// SendMessageUpwards also reaches parent objects, and DontRequireReceiver lets targets
		// without a handler ignore the hit.
		switch(typeOfAttack)
		{
		case DamageType.Explosion:
			hit.rigidbody.SendMessageUpwards("ApplyExplosionDamage", damage, SendMessageOptions.DontRequireReceiver);	
			break;
		case DamageType.Falling:
			hit.rigidbody.SendMessageUpwards("ApplyFallingDamage", damage, SendMessageOptions.DontRequireReceiver);	
			break;
		case DamageType.Melee:
			hit.rigidbody.SendMessageUpwards("ApplyMeleeDamage", damage, SendMessageOptions.DontRequireReceiver);	
			break;
		}
	}
	
	private void PushCharacterController(Collider hit, Vector3 pushDir, Vector3 closestPoint)
	{
		// The Slam message is required, so a CharacterController target without a Slam receiver
		// gets an error from SendMessage.
		hit.SendMessage("Slam", pushDir * pushFactor);
		
		// The target must have a CharacterState, and blockFx must be assigned.
		if(hit.GetComponent<CharacterState>().Blocking)
		{
			Instantiate(blockFx, closestPoint, transform.rotation);
		}
	}

	private void AddForceToRigidBody(Collider hit, Vector3 pushDir)
	{
		hit.GetComponent<Rigidbody>().AddForce(pushDir * rboPushFactor);
	}

	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
    	Gizmos.DrawWireSphere(transform.TransformPoint(hitPosition), hitRadius);
	}
}
