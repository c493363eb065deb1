using UnityEngine;
using System.Collections;

[AddComponentMenu("GALNENIX Character/Character Direction")]
[RequireComponent(typeof(CharacterState))]
[RequireComponent(typeof(CharacterMoving))]
public class CharacterDirection : MonoBehaviour, IApplyToMovement, IAfterMovement
{
    private Vector3 moveDirection = Vector3.zero;
    private float moveSpeed;
	
	protected Vector3 targetDirection;
	private Vector3 surfaceNormal;
	
	//speedSmoothing is important because the character will lerp between one press and another frame if we don't multiple the deltatime by a number around 200-400, and of course lerp speed is scaling how fast it interpolates between frames.
	
	public float speedSmoothing = 175.0f;
	
	public bool slammed;
	private Vector3 slamVec;
	private float slamTime;
	
	private int speedModifiers;
	private float prevModifier;
	
	protected CharacterMoving charMoving;
	protected CharacterState charState;
	
	public float slamJumpHeight = 0.5f;
	public float slamDuration = 0.5f;
	
	public float MoveSpeed
	{
		get {return moveSpeed;}
		set {moveSpeed = value;}
	}
	
	public Vector3 MoveDirection
	{
		get {return moveDirection; }
		set {moveDirection = value; }
	}

	public void Start()
	{
		//normally we only want to extrude the forward vector to get what we want
		moveDirection = transform.TransformDirection(Vector3.forward);

		//get the state
		charState = GetComponent<CharacterState>();	
		
		charMoving = GetComponent<CharacterMoving>();
		
		charMoving.AddMovement(this);
		
		charMoving.AddAfterMovement(this);
	}
	
	public void Slam (Vector3 direction)
	{
		slammed = true;
		slamVec = direction;
		slamTime = Time.time;
		
		SendMessage("SuperJump", slamJumpHeight, SendMessageOptions.DontRequireReceiver);
	}

	protected virtual Vector3 UpdateTargetDirection()
	{
		return Vector3.forward;
	}
	
	private float UpdateMoveSpeed()
	{
		// This is the lerp factor; at 175 and 60 fps it is about 2.9, so Lerp clamps it to 1 and
		// the speed snaps to the target.
		float lerpFactor = speedSmoothing*Time.deltaTime;
        float speed = Mathf.Min(targetDirection.magnitude, 1.0f);

        // Multiply the magnitude with the users max velocity
        speed *= charState.MaxRunSpeed * charState.CurrentRunSpeedModifier;

        return Mathf.Lerp(moveSpeed, speed, lerpFactor);
	}
	
	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
		surfaceNormal = hit.normal;
	}
	

	protected virtual Vector3 UpdateMoveDirection(Vector3 targetDirection, Vector3 moveDirection)
	{
		// Apply the new target diretion
        if (targetDirection != Vector3.zero)
            moveDirection = targetDirection.normalized;

		Vector3 right;
		Vector3 airTarget;
		
		
		//if we're on the ground
		if(!charState.InAir())
		{
			//get the right vector from our surface normal and our currect forward
			right = Vector3.Cross(surfaceNormal, moveDirection);
			//get the directions vector
			moveDirection = Vector3.Cross(right, surfaceNormal).normalized;
			//don't let the direction vector go upwards if we're on the ground
			moveDirection = new Vector3(moveDirection.x, Mathf.Clamp(moveDirection.y, -1f, 0f), moveDirection.z);
		}
		else
		{
			// In the air only the horizontal input direction counts; with zero input the direction
			// becomes zero.
			airTarget = targetDirection;
			airTarget.y = 0;
			moveDirection = airTarget.normalized;
		}
		
		return moveDirection;
	}
	
	public IEnumerator SetCurrentSpeedModifier (float modifier, float length)
	{
		// Overlapping calls keep the modifier from before the first of them, and the last one to
		// end restores it.
		if (speedModifiers++ == 0)
		{
			prevModifier = charState.CurrentRunSpeedModifier;
		}
		charState.CurrentRunSpeedModifier = modifier;
		
		yield return new WaitForSeconds(length);
		
		if (--speedModifiers == 0)
		{
			charState.CurrentRunSpeedModifier = prevModifier;
		}
		
	}
	
	public Vector3 GetMovementWithSpeed()
	{
		
		targetDirection = UpdateTargetDirection();
		
		// A slam still moves a frozen or blocking character.
		if (!charState.Blocking && !charState.Freezing || slammed)
		{
			moveSpeed = UpdateMoveSpeed();
        
			moveDirection = UpdateMoveDirection(targetDirection, moveDirection);
		
			if (!charState.Blocking && !slammed)
			{	
				return moveDirection * moveSpeed;
				
			}
			
			//OR do the slam stuff here
			
			if(slammed)
			{
				// The slam impulse fades linearly to zero; with a duration of 0.5, after 0.2 seconds
				// the vector is scaled by 0.3. This sum is returned without moveSpeed.
				moveDirection += slamVec * Mathf.Max(slamDuration - (Time.time - slamTime), 0);
				
				if(Time.time > slamTime + slamDuration)
				{
					slammed = false;
				}

				return moveDirection;
			}
		}
		
        return Vector3.zero;

	}

    public virtual Vector3 Movement()
    {
        if (!charState.Swimming)
            return GetMovementWithSpeed();
        return Vector3.zero;
	}
	
	public void UpdateAfterMovement()
	{
		if (!charState.Swimming)
        {
            Vector3 faceDir = targetDirection;
            faceDir.y = 0;

            // Very small directions are skipped, because LookRotation with a zero vector would be
            // invalid.
            if (faceDir.sqrMagnitude > 0.001f)
            {
               transform.rotation = Quaternion.LookRotation(faceDir);
            }
        }
	}
	
	
	
}
