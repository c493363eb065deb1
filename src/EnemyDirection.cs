/*
 * Steers an enemy with the inherited CharacterDirection logic, taking its heading from the offset
 * EnemyBehaviour computes to the target.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("ESE Enemy/Enemy Direction")]
[RequireComponent(typeof(CharacterState))]
public class EnemyDirection : CharacterDirection {
	
	private EnemyBehaviour behave;
	// Use this for initialization
	
	public void Start ()
	{
		base.Start ();
		behave = GetComponent<EnemyBehaviour>();
	}

	
	
	protected override Vector3 UpdateTargetDirection()
	{
		return behave.distanceFromTarget;
	}
	
	/// <summary>
	/// While spawning, attacking or blocking the enemy stands still with its speed zeroed;
	/// otherwise the inherited speed-scaled movement applies.
	/// </summary>
	public override Vector3 Movement()
	{
		if(behave.State != EnemyState.Spawning && behave.State != EnemyState.Attacking && behave.State != EnemyState.Blocking)
		{
			return GetMovementWithSpeed();
		}
		else
		{
			MoveSpeed = 0.0f;
			return Vector3.zero;
		}
		
		
	}
	
}
