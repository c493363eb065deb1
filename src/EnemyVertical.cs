/*
 * Makes an enemy jump after a target that stands higher. ApplyJumping acts only while Following,
 * not freezing, and with the target grounded. A target more than jumpHeightDifference above starts
 * a jump from the ground; when the enemy is already airborne, a target more than
 * doubleJumpHeightDifferent above starts a double jump. Both go through short random delays before
 * rechecking their conditions.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ESE Character/Character Vertical")]
[RequireComponent(typeof(CharacterState))]
[RequireComponent(typeof(CharacterMoving))]
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(CharacterSlide))]
[RequireComponent(typeof(EnemyBehaviour))]
public class EnemyVertical : CharacterVertical {
	
	/// <summary>
	/// Starts well in the past so jumpTimeout does not hold back the first jump.
	/// </summary>
	private float lastJumpTime = -10.0f;
	private float jumpTimeout = 0.15f;
	public float jumpHeightDifference = 1.0f;
	public float doubleJumpHeightDifferent = 3.0f;
	private EnemyBehaviour behave;
	private CharacterState state;
	
	public void Start ()
	{
		base.Start();
		behave = GetComponent<EnemyBehaviour>();
		state = GetComponent<CharacterState>();
	}
	
	protected override void ApplyJumping ()
	{
		if (!state.Freezing&& behave.State == EnemyState.Following) {
			GameObject target = behave.Target;
			float playerHeight = target.transform.position.y;
			float enemyHeight = this.transform.position.y;
			bool tryJump = playerHeight > enemyHeight + jumpHeightDifference;
			// With defaults, a target 2 units up makes a grounded enemy jump, and 4 units up also
			// lets an airborne one double jump.
			bool tryDoubleJump = playerHeight > enemyHeight +doubleJumpHeightDifferent;
			bool targetIsGrounded = behave.TargetMoving.Grounded;
			
			if(targetIsGrounded)
			{
				if(tryJump)
				{
					if(charState.Grounded())
					{
						StartCoroutine(TryToJump());
					} else if(tryDoubleJump)
					{
						StartCoroutine(TryToDoubleJump());
					}
				}
			}
			
		}
	}
	
	IEnumerator TryToJump()
	{
		// The state can change during this random 0.1 to 0.5 second delay, so the jump conditions
		// are checked after it.
		yield return new WaitForSeconds(Random.Range(0.1f,0.5f));
		
		if(charState.Jumping == false && Time.time > lastJumpTime + jumpTimeout)
	    {
            lastJumpTime = Time.time;
	        Jump ();
	    }

	}
	
	IEnumerator TryToDoubleJump()
	{
		yield return new WaitForSeconds(Random.Range(0f, 0.1f));
		
		
		
		if(charState.Falling && 
		   charState.ReadyToDoubleJump()
		   && charSlide.startingToSlide == false
		   )
		{
			DoubleJump();
		}
		
	}
	
}
