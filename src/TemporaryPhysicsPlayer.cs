using UnityEngine;

[AddComponentMenu("ESE Player/TemporaryPhysicsPlayer")]

public class TemporaryPhysicsPlayer : MonoBehaviour {
	
	public int playerSpeed;
	public GrapplingHook hook_pointer;
	
	public void OnCollisionEnter ()	
	{
		// Lifts the tagged Player by 1 unit on every collision, whatever was hit.
		GameObject.FindWithTag("Player").transform.position += Vector3.up;
		if(!hook_pointer.GetComponent < CharacterState > ().Hanging)	
		{				
			Vector3 origin = transform.position + Vector3.up;
			// Destroys this object when ground lies within 2 units below a point 1 unit above it.
			if (Physics.Raycast(origin, Vector3.down, 2f))
			{
				Destroy(gameObject);
			}
		}
	}
	
	public void FixedUpdate () 
	{	
		// Determines what horizontal and vertical movement the player has called for.
		float horizMotion = InputButton.Axis(ButtonNames.Horizontal );
		float vertMotion = InputButton.Axis(ButtonNames.Vertical);
		
		// Applies a camera-relative force to focus on relevant plane and not 
		// give the player a height-based advantage: do not want player to hang
		// off the side of the cliff and re-choke himself.
		if((horizMotion != 0 || vertMotion != 0) && !( hook_pointer.hook_mode == "grapple"))
		{
			Vector3 force = Camera.main.transform.TransformDirection( 
				horizMotion*playerSpeed, 0, vertMotion*playerSpeed);
			// The camera's pitch is dropped, so only ground-plane force remains, though its length
			// shrinks as the camera tilts.
			force.y = 0;
			rigidbody.AddForce(force);
		}

		
		// After player has released hold on right-click he will be destroyed.
		if(!hook_pointer.GetComponent < CharacterState > ().Hanging && hook_pointer.GetComponent < CharacterState > ().DoubleJumping==true)	
		{			
			Destroy(gameObject);
		}

	}
}
