/*
 * Computes the character's vertical velocity on each movement pass: gravity pulls it down toward
 * minVerticalSpeed, jumps set it from a target height, and landings and falls are reported to the
 * state component by SendMessage. A fall is confirmed only after waitWithFallingTime, through a
 * coroutine that clearing startingToFall cancels. While swimming, it contributes no movement.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (CharacterMoving))]
[RequireComponent(typeof(CharacterState))]
[RequireComponent(typeof(CharacterSlide))]
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("ESE Character/Character Vertical")]
public class CharacterVertical : MonoBehaviour, IApplyToMovement
{
	// default Values
	public float minVerticalSpeed = -30.0f;
	public float JumpPeakForDoubleJump = 15.0f;
	public float jumpHeight = 2.6f;
	public float heightBeforeFall = 2.0f;
	public float waitWithFallingTime = 0.2f;

	// values that are calculatet
	float verticalSpeed;
	public bool startingToFall = false;
	
	//Components
	protected CharacterState charState;
	protected CharacterMoving charMoving;
	protected CharacterSlide charSlide;
	protected GrapplingHook grapplingHook;
	
	public void Start()
	{
		charState = GetComponent<CharacterState>();
		charMoving = GetComponent<CharacterMoving>();
		charSlide = GetComponent<CharacterSlide>();
		grapplingHook = GetComponent<GrapplingHook>();
		charMoving.AddMovement(this);
	}
	
	private float UpdateVerticalSpeed()
	{
		float newVerticalSpeed = verticalSpeed;

		// Gravity is applied only while above the floor, so the speed can pass minVerticalSpeed by
		// at most one frame's step and then stays there.
		if (newVerticalSpeed > minVerticalSpeed) // gravity
		{
			newVerticalSpeed -= charMoving.Gravity * Time.deltaTime;
		}
		if (charMoving.Grounded) // if grounded, because of minus verticalspeed
		{
			if (charState.InAir())
			{
				if (!charState.Sliding)
				{
					if (!charState.SuperJumping)
					{
						SendMessage("DidLand");
						charState.Jumping = false;
						charState.DoubleJumping = false;
					}
			 	}
				else
				{
					SendMessage("DidLandOnSlide");
				}
			}
			else
			{
				// Clearing the flag cancels a pending StartFalling, which checks the flag after
				// its wait.
				startingToFall = false;
				if (!charState.SuperJumping)
				{
					// A small downward speed instead of zero. It is skipped while SuperJumping, so
					// the launch speed is not overwritten on the ground.
					newVerticalSpeed = -0.01f;
				}
			}
		}
		else if (charState.InAir() && !charState.Swimming)
		{
			// The fall is only reported once the character is sinking faster than 5 units per
			// second, and once per fall.
			if (newVerticalSpeed < -5 && !startingToFall && !charState.Falling)
			{	
				StartCoroutine(StartFalling());
			}
		}
		else if (!charState.Swimming)
		{
			CalculateFalling();
		}
		
		return newVerticalSpeed;
	}
	
	private void CalculateFalling() 
	{
		Ray newRay = new Ray (charMoving.position, Vector3.down);
		RaycastHit hit;
		Physics.Raycast (newRay, out hit);
		float distance = hit.distance;
		Vector3 vec = hit.point;

		// A zero hit point means the raycast hit nothing, so the character falls. Ground farther
		// away than heightBeforeFall also counts as a fall. A fall already starting is not started
		// again.
		if (!startingToFall && (vec == Vector3.zero || distance > heightBeforeFall))
		{
			StartCoroutine(StartFalling());
		}
	}
	
	IEnumerator StartFalling()
	{
		startingToFall = true;
		yield return new WaitForSeconds(waitWithFallingTime);
		if (startingToFall && !charState.Swimming && !charState.Hanging)
		{
			SendMessage("DidFall");	
		}
		startingToFall = false;
	}
	
	protected virtual void ApplyJumping()
	{
		
	}
	
	/// <summary>
	/// From v² = 2gh: a jumpHeight of 2.6 with a gravity of 20 gives √104 ≈ 10.2 units per second.
	/// </summary>
	private float CalculateJumpVerticalSpeed(float targetJumpHeight)
	{
		return Mathf.Sqrt(2 * targetJumpHeight * charMoving.Gravity);
	}
	
	public void Jump()
	{
		SendMessage ("DidJump", SendMessageOptions.DontRequireReceiver);
		verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight);
	}
	
	public void DoubleJump()
	{
		float jump = CalculateJumpVerticalSpeed(jumpHeight);
		// Allowed only while rising slower than JumpPeakForDoubleJump or while falling; a hanging
		// grapple is released first.
		if (verticalSpeed < JumpPeakForDoubleJump)
		{
			if (grapplingHook && charState.Hanging)
			{
				grapplingHook.StopHook();	
			}
			SendMessage ("DidDoubleJump", SendMessageOptions.DontRequireReceiver);
			verticalSpeed = jump;
		}
	}
	
	public void SuperJump(float height)
	{
		charState.SuperJumping = true;
		charState.DoubleJumping = false;
		SendMessage("DidSuperJump", SendMessageOptions.DontRequireReceiver);
		verticalSpeed = CalculateJumpVerticalSpeed(height);
	}
	
	public Vector3 Movement()
	{
		if (!charState.Swimming)
		{
			verticalSpeed = UpdateVerticalSpeed();
			
			// SuperJumping lasts through just one UpdateVerticalSpeed call, which is enough to
			// skip the landing reset while the character is still on the ground.
			if (charState.SuperJumping)
			{
				charState.SuperJumping = false;
			}
			
			ApplyJumping();
			
			
			Vector3 jumpVector = new Vector3(0, verticalSpeed, 0);
			return jumpVector;			
		}
		return Vector3.zero;
	}

}
