using UnityEngine;

[RequireComponent(typeof(PlayerStatusManager))]
[AddComponentMenu("ESE Player/Player Direction")]

/// <summary>
/// Player direction.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerDirection : CharacterDirection
{
	// This factor will be applied to directional movement modification.
	// directional movement modification is what allows the player to control
	// his trajectory while gliding to a new location. This system achieves
	// that feel by preserving momentum between frames, while still allowing 
	// the player to gain control faster during idle faling, but with a small
	// penalty relative to the max character velocity
	public float duringAttackFactor = 0.5f;
	
	protected override Vector3 UpdateTargetDirection()
	{
		// Stays zero while frozen, so death and respawn give no movement input.
		Vector3 direction = Vector3.zero;
		
		if (!charState.Freezing) 
		{	
			Transform t = Camera.main.transform;
			
			Vector3 forward = t.TransformDirection( Vector3.forward );
			// Flattening to the ground plane keeps a tilted camera from slowing walking;
			// normalizing restores unit length.
			forward.y = 0; forward = forward.normalized;
			
			// Forward turned 90 degrees about the up axis, so (0,0,1) gives right (1,0,0).
			Vector3 right = new Vector3(forward.z, 0, -forward.x);
			
			float verticalMovement = InputButton.Axis(ButtonNames.Vertical );
			float horizontalMovement = InputButton.Axis( ButtonNames.Horizontal );
			
			direction = horizontalMovement * right + verticalMovement * forward;
			
			if (charState.Attacking)
			{
				// With the default 0.5, full stick while attacking gives half-length direction.
				direction *= duringAttackFactor;
			}
		}
		
		return direction;
	}
}
