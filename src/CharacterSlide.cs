using UnityEngine;
using System.Collections;

/// <summary>
/// Adds a slide vector down slopes steeper than maxSlopeAngle; the vector grows while on the slope
/// and decays by slideFallOffFactor while airborne or swimming.
/// </summary>
[RequireComponent (typeof (CharacterMoving))]
[RequireComponent(typeof(CharacterState))]
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("ESE Character/Character Slide")]
public class CharacterSlide : MonoBehaviour, IApplyToMovement
{
	// public Values to adjust in inspector
	public float maxSlopeAngle = 50.0f;
	public float slideFallof = 0.45f;
	public float maxSlideValue = 40.0f;
	public float waitWithSlidingTime = 0.5f;
	public float slideFallOffFactor = 0.9f;

	bool wasSliding = false;
	Vector3 groundSlopeDir;
	float groundSlopeAngle;
	Vector3 oldGroundSlopeDir;
	Vector3 slideValue;
	public bool startingToSlide = false;
	
	private CharacterState charState;
	private CharacterMoving charMoving;
	
	public void Start()
	{
		charState = GetComponent<CharacterState>();
		charMoving = GetComponent<CharacterMoving>();
		charMoving.AddMovement(this);
	}
	
	public Vector3 Movement()
	{
		if (!charState.InAir() && !charState.Swimming)
		{
			slideValue = UpdateSlideValue(); // move and get sliding

			// The vector is computed every grounded frame but only kept once sliding is pending or
			// active, and never in water.
			if ((!startingToSlide && !wasSliding && !charState.Sliding) || charState.InWater) // reset sliding value if not sliding
			{
				slideValue = Vector3.zero;
			}
		}
		else
		{
			// Geometric decay in the air: with 0.9, about 35% of the slide velocity remains after
			// 10 frames.
			slideValue *= slideFallOffFactor;
		}
		return slideValue;
	}
	
	private Vector3 UpdateSlideValue()
	{
		Vector3 newSlideValue = slideValue;
		wasSliding = charState.Sliding;

		// Both angles are rounded up to multiples of 5, so 46 and 50 both become 50 and count as
		// too steep when the maximum is 50.
		int roundedSlopeAngle = RoundUpBy5(groundSlopeAngle);
		int roundedMaxSlopeAngle = RoundUpBy5(maxSlopeAngle);

		if (roundedSlopeAngle >= roundedMaxSlopeAngle) // if too steep for standing
		{
			if (!charState.InAir())  // only add sliding if character is on ground and not jumping or falling
			{
				if (newSlideValue.magnitude < maxSlideValue) // max value for sliding
				{
					// The added speed scales with gravity times sin(slope angle). On a 90 degree
					// wall it gets the full gravity, on 45 degrees about 71% of it.
					newSlideValue += (groundSlopeDir * charMoving.Gravity * Mathf.Sin(groundSlopeAngle * Mathf.Deg2Rad) * Time.deltaTime);
				}	
				// A new coroutine starts on every steep grounded frame; each one checks its own
				// conditions again after the delay.
				StartCoroutine(StartSliding());
			}
		}
		else // set sliding state to false
		{
			charState.Sliding = false;
			startingToSlide = false;
			// Off a steep slope the slide vector is cut to 45% each frame, so the leftover speed
			// dies out quickly.
			newSlideValue *= slideFallof;
		}
		SendSlideMessage(newSlideValue.magnitude);
		return newSlideValue;
	}
	
	/// <summary>
	/// Sliding is only switched on if the character is still grounded, out of water and still
	/// pending after waitWithSlidingTime. This keeps short contacts with steep faces from counting.
	/// </summary>
	IEnumerator StartSliding()
	{
		startingToSlide = true;
		if (charState.InAir()) // if in air slide wouldnt work properly
		{
			startingToSlide = false;	
		}
		yield return new WaitForSeconds(waitWithSlidingTime); // wait until set sliding on
		if (charState.Grounded() && startingToSlide && !charState.InWater && !charState.InAir())
		{
			charState.Sliding = true;
		}	
		else
		{
			startingToSlide = false;	
		}
	}
	
	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// The cross product of the normal with down gives a horizontal vector along the slope's
		// rim. Crossing that with the normal again gives the downhill direction within the slope.
		Vector3 horizontalRimDir = Vector3.Cross(hit.normal, Vector3.down); 
		oldGroundSlopeDir = groundSlopeDir;
		groundSlopeDir = Vector3.Cross(horizontalRimDir, hit.normal);
		groundSlopeAngle = Vector3.Angle(hit.normal, Vector3.up);

		// A change of contact surface damps the slide once, so walking onto new ground does not
		// carry the full speed over.
		if (oldGroundSlopeDir != groundSlopeDir) // multiply if landing on a new ground to make the falling smoother
		{
			slideValue *= slideFallOffFactor;
		}
	}
	
	private int RoundUpBy5(float number)
	{
		// Rounding goes up, not down: 41/5 = 8.2, which rounds up to 9, giving 45.
		return Mathf.CeilToInt(number/5) * 5;
	}
	
	private void SendSlideMessage(float slide)
	{
		// Leaving the slide state is reported as a landing, so listeners can clear their air and
		// slide flags.
		if (wasSliding && !charState.Sliding) // send message that player left sliding state
		{
			SendMessage("DidLand");
		}
		else if (charState.Sliding && !charState.InWater) // send message that player is sliding
		{
			SendMessage("DidSlide", slide);
		}
	}
}
