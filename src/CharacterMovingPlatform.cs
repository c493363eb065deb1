using UnityEngine;

[AddComponentMenu ("GALNENIX Character/Moving Platform Support")]
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(CharacterMoving))]
public class CharacterMovingPlatform : MonoBehaviour, IApplyToMovement, IAfterMovement
{
	
	private Transform activePlatform;
       private Vector3 activeLocalPlatformPoint;
       private Vector3 activeGlobalPlatformPoint;
       private Quaternion activeLocalPlatformRotation;
       private Quaternion activeGlobalPlatformRotation;
	
	private CharacterMoving charMoving;

	public void Start()
	{
		charMoving = GetComponent<CharacterMoving>();
		charMoving.AddMovement(this);
		charMoving.AddAfterMovement(this);
	}
	
	/// <summary>
	/// Runs after movement to record the character's pose relative to the platform, so the next
	/// frame can measure how far the platform carried it.
	/// </summary>
	private void MovingPlatformCalculation()
	{
		//now to move the player with the moving platform!
		if (activePlatform != null)
		{
			//get the global platform point, then local platform point
			activeGlobalPlatformPoint = transform.position;
            activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
			
			//get the global rotation
			activeGlobalPlatformRotation = transform.rotation;
			activeLocalPlatformRotation = Quaternion.Inverse(activePlatform.rotation) * transform.rotation;
			
		}
	}
	
	private void ApplyMovingPlatform()
	{
		//apply the moving platform
		if (activePlatform != null && !HudManager.Instance.IsMenuEnabledForPause())
		{
			Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
                Vector3 moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
				
                // Moves the transform directly, outside the CharacterController, by the platform's
                // displacement since the last frame.
                transform.position = transform.position + moveDistance;
			
			//adding rotation!  This is really cool.
			
			//get the new global rotation
			Quaternion newGlobalPlatformRotation = activePlatform.rotation * activeLocalPlatformRotation;
			//get the global delta rotation!  Notice we multiple the newly calculated rotation 
			Quaternion globalDeltaRotation = newGlobalPlatformRotation * Quaternion.Inverse(activeGlobalPlatformRotation);
			
			Quaternion targetCharWorldRotation = globalDeltaRotation * transform.rotation;
				
			// Only the yaw part is kept so the character stays upright. The result is not
			// renormalised, so the x and z parts of a tilted platform are dropped without
			// correction.
			transform.rotation = new Quaternion(0, targetCharWorldRotation.y, 0, targetCharWorldRotation.w);
            
		}
		
		// The platform is cleared every frame and must be set again by a downward controller hit,
		// so leaving it detaches the character at once.
		activePlatform = null;
	}
	
	public void OnControllerColliderHit (ControllerColliderHit hit)
	{
		Vector3 direction = hit.moveDirection;
		// Only a mostly downward move landing on a surface flatter than 60 degrees counts as
		// standing on a platform.
		if (direction.y < -0.9)
		{
			if (hit.normal.y > 0.5)
			{
				activePlatform = hit.collider.transform;
			}
		}
	}

	
	/// <summary>
	/// Returns no velocity; it is registered only so the platform shift runs during the movement
	/// pass.
	/// </summary>
	public Vector3 Movement()
	{
		ApplyMovingPlatform();	
		return Vector3.zero;
	}
	
	public void UpdateAfterMovement()
	{
		MovingPlatformCalculation();
	}
	
}
