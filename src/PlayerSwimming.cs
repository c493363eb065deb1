using UnityEngine;

[RequireComponent(typeof(PlayerStatusManager))]
[RequireComponent(typeof(CharacterMoving))]
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("ESE Player/Player Swimming")]

/// <summary>
/// Player swimming.
/// </summary>
public class PlayerSwimming : CharacterSwimming
{
	/// <summary>
	/// Player specific swimming rules for getting into and out of the water
	/// </summary>
	private bool	jump		= false; 
	
	/// <summary>
	/// This factor will be applied to directional movement modification.
	/// directional movement modification is what allows the player to control
	/// his trajectory while gliding to a new location. This system achieves
	/// that feel by preserving momentum between frames, while still allowing 
	/// the player to gain control faster during idle falling, but with a small
	/// penalty relative to the max character velocity
	/// </summary>
	public float	duringAttackFactor  = 0.5f;

	
	protected override void ApplySwimming ()
	{
		// Held jump swims up; a single press-down frame asks to leave the water. Block only acts
		// when jump is not held.
		if (InputButton.Button(ButtonNames.Jump)) {
			jump = true;
			// Button release signals that player wants to control movement, not just get out of the water
			// Button down signals that the player wants to get out of the water
			if (!InputButton.ButtonDown (ButtonNames.Jump))
				jump = false;
			swimUp (jump);
		} else if (InputButton.Button (ButtonNames.Block)) {
			swimDown();
		}
	}
	
	protected override Vector3 UpdateTargetDirection()
	{
		Vector3 direction = Vector3.zero;
		
		if (!charState.Freezing && charState.Swimming) 
		{	
			Transform t = Camera.main.transform;
			
			Vector3 forward = t.TransformDirection( Vector3.forward );
			// Unlike walking, the vertical part is kept, so looking up or down moves the swimmer
			// up or down.
			forward = forward.normalized;
			
			// Built from the unflattened forward, so at steep pitch this is shorter than unit
			// length and sideways swimming slows.
			Vector3 right = new Vector3(forward.z, 0, -forward.x);
			
			float verticalMovement = InputButton.Axis(ButtonNames.Vertical );
			float horizontalMovement = InputButton.Axis( ButtonNames.Horizontal );
			
			direction = horizontalMovement * right + verticalMovement * forward;
			
			if (charState.Attacking)
			{
				// Halves the swim direction while attacking, as on land.
				direction *= duringAttackFactor;
			}
		}

		return direction;
	}
}
