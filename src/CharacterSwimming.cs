/*
 * Moves a character through water. Each movement pass, Movement detects entry into water with a
 * downward raycast, switches to swimming through the DidLandInWater message, and then returns a
 * flat swim velocity with the current gravity subtracted from its height. After the character has
 * moved, UpdateAfterMovement probes again to decide whether it is at the surface, sets
 * CharacterMoving's gravity to zero there or to down_gravity below it, and toggles the wave and
 * bubble effects. StopSwimming resets the shared CharacterState flags and restores full gravity.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (CharacterMoving))]
[RequireComponent (typeof(CharacterDirection))]
[RequireComponent (typeof(CharacterState))]
[AddComponentMenu("ESE Character/Character Swimming")]
public class CharacterSwimming : MonoBehaviour, IApplyToMovement, IAfterMovement 
{
		
	public float surfaceSwimHeight = 0.1f;
	/// <summary>
	/// Masks built from layer bits 4 and 13: the first is probed for water entry and for the
	/// surface, the second for ground under the swimmer.
	/// </summary>
	public LayerMask layerMask = 1 << 4;
	public LayerMask layerMask2 = 1 << 13;
	

	public Vector3 surface_vec;
	public RaycastHit hit;
	RaycastHit temp_hit;
	public float ground_distance;
	
	public GameObject walk_splash;
	GameObject walk_splash_pointer;
	
	public GameObject big_splash;
	GameObject big_splash_pointer;
	
	public GameObject surface_waves;
	GameObject surface_waves_pointer;
	public GameObject underwater_bubbles;
	public GameObject underwater_bubbles_pos;
	GameObject underwater_bubbles_pointer;
	
	public float swimSpeed;
	public float SwimSpeed 
	{
		get { return swimSpeed; }
		set { swimSpeed = value;}
	}
	
	public float divedown_force = 3.0f;
	public float down_gravity = 1.0f;
	public float waterPlayer_jump_str = 10.0f;
	public int waterPlayer_drag = 5;
	public float waterPlayer_max_speed = 3.0f;
	public float speedSmoothing = 175.0f;
	
	Vector3 moveDirection = Vector3.zero;
	public Vector3 MoveDirection 
	{
		get { return moveDirection; }
		set { moveDirection = value;}
	}
	protected CharacterMoving charMoving;
	protected CharacterState charState;
	protected CharacterVertical charVertical;
	
	protected Vector3 targetDirection;
	
	public void Start()
	{
		moveDirection = transform.TransformDirection(Vector3.forward);
		charState = GetComponent<CharacterState>();
		charMoving = GetComponent<CharacterMoving>();
		charVertical = GetComponent<CharacterVertical>();
		charMoving.AddMovement(this);
		charMoving.AddAfterMovement(this);
		
		// The splash and wave effects are created once here with emission off and are later only
		// toggled and moved; StopSwimming and doSurfaceStuff expect them to exist.
		if (!walk_splash_pointer)
		{
			walk_splash_pointer = Instantiate(walk_splash, transform.position, Quaternion.identity) as GameObject;
			walk_splash_pointer.GetComponent<ParticleEmitter>().emit = false;
		}
		if (!surface_waves_pointer)
		{
			surface_waves_pointer = Instantiate(surface_waves, transform.position, Quaternion.identity) as GameObject;
			surface_waves_pointer.GetComponent<ParticleEmitter>().emit = false;
		}
		
	}

	protected virtual Vector3 UpdateTargetDirection()
	{
		return Vector3.forward;
	}
	
	private float UpdateMoveSpeed()
	{
		// Mathf.Lerp clamps its factor to 0..1, so with the default 175 any frame longer than
		// about 0.0057 seconds goes straight to the target speed; at 0.02 seconds the factor is
		// 3.5.
		float lerpFactor = speedSmoothing * Time.deltaTime;
						
		// Longer input is capped, so the base forward vector gives 1 × 7 × 1 = 7 with the default
		// run speed and modifier.
		float targetSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);
		
		targetSpeed *= charState.MaxRunSpeed * charState.CurrentRunSpeedModifier;
				
		return Mathf.Lerp(swimSpeed, targetSpeed, lerpFactor);
	}
	
	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
	}
	
	protected virtual Vector3 UpdateMoveDirection(Vector3 targetDirection, Vector3 moveDirection)
	{
		if (targetDirection != Vector3.zero)
		{
			moveDirection = targetDirection.normalized;
		}
		if (!charState.InAir())
		{
			// Crossing up with the direction, and then the result with up, drops the vertical
			// part: (0.6, 0.8, 0) becomes (0, 0, -0.6), then (0.6, 0, 0), which normalizes to (1,
			// 0, 0). A direction pointing straight up or down becomes zero.
			Vector3 right = Vector3.Cross(Vector3.up, moveDirection);
			moveDirection = Vector3.Cross(right,Vector3.up).normalized;			
		}
		else
		{
			print ("FATALER FEHLER");
			var airTarget = targetDirection;
			airTarget.y = 0;
			moveDirection = airTarget.normalized;
		}
		return moveDirection;
	}

	
	/// <summary>
	/// Each call restores the value it found when it started, so when calls overlap, the one that
	/// finishes last decides the final modifier.
	/// </summary>
	public IEnumerator SetCurrentSpeedModifier(float modifier,  float length)
	{
		float old = charState.CurrentRunSpeedModifier;
		charState.CurrentRunSpeedModifier = modifier;
		yield return new WaitForSeconds(length);
		charState.CurrentRunSpeedModifier = old;
	}
	
	public Vector3 GetMovementWithSpeed()
	{
		targetDirection = UpdateTargetDirection();

		
		swimSpeed = UpdateMoveSpeed();
		
		moveDirection = UpdateMoveDirection(targetDirection, moveDirection);
		
		return moveDirection * swimSpeed;
	}
	
	/// <summary>
	/// At the surface, a jump request stops swimming first, because CharacterVertical returns no
	/// movement while Swimming is set.
	/// </summary>
	public void swimUp(bool tryJumping)
	{
		if (charState.AtWaterSurface)
		{
			if (tryJumping)
			{
				print ("Jump babeh, jump!");
				StopSwimming();
				charVertical.Jump();
				return;
			}
			else
			{
				MoveDirection = new Vector3 (moveDirection.x, 0 , MoveDirection.z);
			}
		}
		else
		{
			MoveDirection = new Vector3 (moveDirection.x, waterPlayer_jump_str , moveDirection.z);
		}
	}
	
	public void swimDown()
	{
		MoveDirection = new Vector3 (moveDirection.x, -divedown_force , moveDirection.z);
	}
	
	/// <summary>
	/// Runs after the flat swim velocity is computed and before gravity is subtracted, so a
	/// subclass can set the vertical part here, for example through swimUp or swimDown.
	/// </summary>
	protected virtual void ApplySwimming() {}
	
	public Vector3 Movement()
	{
		if (!charState.InWater && charState.Swimming)
		{
			StopSwimming();
		}
		
		if (charState.InWater && !charState.Swimming)
		{
			// Cleared first so that a missed raycast leaves zero, which the check below treats as
			// already being in the water.
			hit.distance = 0;
				
			Debug.DrawRay (transform.position + Vector3.up, -Vector3.up * 10.0f, Color.green);
			if (Physics.Raycast (transform.position + Vector3.up, -Vector3.up, out hit, 10.0f, layerMask))
			{
				// A water hit within 0.1 of the ray start, or any hit while sliding, counts as
				// entering the water.
				if (hit.distance < 0.1 || charState.Sliding)
				{	
					LandInWater(hit.point);
				}
			}
			
			if (hit.distance == 0)
			{
				LandInWater(transform.position);
			}
			
		}
		if (charState.Swimming)
		{
			MoveDirection = GetMovementWithSpeed();
				
			ApplySwimming();
			
			MoveDirection = new Vector3 (MoveDirection.x, MoveDirection.y - charMoving.Gravity , MoveDirection.z);
			return MoveDirection;
		}
		return Vector3.zero;
	}
	
	private void LandInWater(Vector3 splash)
	{
		// The splash comes before the message because Splash returns early once CharacterState has
		// set Swimming.
		Splash(splash);
		SendMessage("DidLandInWater");
	}
	
	public void UpdateAfterMovement()
	{
		if (charState.InWater && charState.Swimming)
		{			
			updateRotation();
			if (Physics.Raycast (transform.position + Vector3.up, -Vector3.up, out hit, 10.0f, layerMask))
			{
				// The surface counts as reached when the water hit lies more than
				// surfaceSwimHeight below the ray start; with no hit, AtWaterSurface keeps its
				// previous value.
				if (hit.distance > surfaceSwimHeight)
				{
					charState.AtWaterSurface = true;
					surface_vec = hit.point;
				}
				else
				{
					charState.AtWaterSurface = false;	
				}
			}
				
			if (charState.AtWaterSurface)
			{
				charMoving.Gravity = 0.0f;
				doSurfaceStuff();
			}
			else
			{
				charMoving.Gravity = down_gravity;
				doNotAtSurfaceStuff();
			}
		}
	}
		
	void updateRotation()
	{
		Vector3 lookDirection = targetDirection;
		lookDirection = new Vector3(lookDirection.x , 0, lookDirection.z);
		
		if (lookDirection.sqrMagnitude > 0.001f)
		{
			transform.rotation = Quaternion.LookRotation (lookDirection);
		}
	}
	
	public void DidLandInWater()
	{
		charMoving.Gravity = down_gravity;
	}
	
	public void Die()
	{
		if (charState.Swimming)
		{
			StopSwimming();
		}
	}
	
	/// <summary>
	/// The flags are cleared before Splash, so its Swimming check passes and InWater no longer
	/// blocks it.
	/// </summary>
	private void StopSwimming()
	{
		surface_waves_pointer.GetComponent<ParticleEmitter>().emit = false;
		walk_splash_pointer.GetComponent<ParticleEmitter>().emit = false;
		if (underwater_bubbles_pointer)
		{
			Destroy (underwater_bubbles_pointer);
		}
		charState.Swimming = false;
		charState.InWater = false;
		charState.AtWaterSurface = false;
		Splash (transform.position);
		charMoving.Gravity = charMoving.maxGravity;
	}
	
	public void doSurfaceStuff()
	{
		if (underwater_bubbles_pointer)
		{
			Destroy (underwater_bubbles_pointer);
		}
		surface_waves_pointer.GetComponent<ParticleEmitter>().emit = true;
		surface_waves_pointer.transform.position = surface_vec;
			
		hit.distance = 15.0f;
		if (Physics.Raycast (transform.position, -Vector3.up, out hit, 15.0f, layerMask2)) 
		{
			// Ground on the second mask within 0.1 below ends swimming, then InWater is set again
			// so the next Movement runs the entry probe anew.
			if (hit.distance < 0.1)
			{
				StopSwimming();
				charState.InWater = true;
				return;
			}
		}
	}
	
	public void doNotAtSurfaceStuff()
	{
		surface_waves_pointer.GetComponent<ParticleEmitter>().emit = false;
		if (!underwater_bubbles_pointer && !charState.AtWaterSurface)
		{
			underwater_bubbles_pointer = Instantiate(underwater_bubbles, underwater_bubbles_pos.transform.position, Quaternion.identity) as GameObject;
			underwater_bubbles_pointer.transform.parent = underwater_bubbles_pos.transform;
			
		}
	}
	
	public void Splash(Vector3 position)
	{
		if (charState.Swimming)
		{
			return;
		}
		// While in water, a vertical speed of -3 or higher, whether a slow descent or rising,
		// makes no splash.
		if (GetComponent<CharacterController>().velocity.y >= -3 && charState.InWater)
		{
			return;
		}
		if (Physics.Raycast (transform.position + Vector3.up * 5, -Vector3.up, out temp_hit, 20.0f, layerMask))
		{
			big_splash_pointer = Instantiate(big_splash, temp_hit.point, Quaternion.identity) as GameObject;
		}
	}
	
}
