/*
 * Runs an enemy's attacks while EnemyBehaviour is in Attacking and the character is not freezing.
 * Update marks the character as attacking and, when no attack is pending, starts AttackAndWait,
 * which plays the inherited Attack coroutine, waits a random pause, then clears the flags and
 * hands the enemy back to Following.
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("ESE Enemies/Enemy Attack")]
[RequireComponent(typeof(CharacterState))]
[RequireComponent(typeof(EnemyBehaviour))]
public class EnemyAttack : CharacterAttack
{
	private EnemyBehaviour behave;
	private CharacterState state;
	public float timeBetweenAttackMin = 0.2f;
	public float timeBetweenAttacksMax = 3.0f;

	private bool allowAttack = true;

	// Use this for initialization
	
	public void Start ()
	{
		base.Start();
		behave = GetComponent<EnemyBehaviour>();
		state = GetComponent<CharacterState>();
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(!state.Freezing && behave.State == EnemyState.Attacking)
		{
			charState.Attacking = true;

			if(allowAttack)
			{
				allowAttack = false;
				StartCoroutine (AttackAndWait());
			}
		}
	}

	protected override IEnumerator startStoppingFx()
	{
		yield return new WaitForSeconds(timeBeforeDamage);
		StopFx ();
	}
	
	
	private IEnumerator AttackAndWait()
	{
		attackTime = Time.time;
		
		yield return StartCoroutine(this.Attack());
		
		// Float Random.Range picks any pause between the bounds, 0.2 to 3 seconds by default.
		yield return new WaitForSeconds(Random.Range(timeBetweenAttackMin,timeBetweenAttacksMax));

		allowAttack = true;
		charState.Attacking = false;

		behave.State = EnemyState.Following;
			
	}
	
}
