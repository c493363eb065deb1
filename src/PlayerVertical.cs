using UnityEngine;

/// <summary>
/// Player vertical.
/// </summary>
[AddComponentMenu("ESE Character/Player Vertical")]
[RequireComponent(typeof(CharacterSlide))]
[RequireComponent(typeof(CharacterMoving))]
[RequireComponent(typeof(CharacterState))]
[RequireComponent(typeof(CharacterController))]
public class PlayerVertical : CharacterVertical
{
	/// <summary>
	/// Jumping sounds.
	/// </summary>
	public AudioClip jumpSound = null;
	public AudioClip doubleJumpSound = null;
	
	/// <summary>
	/// We polll the jump button for "jumpTimeout" ms after the player presses the jump button.
	/// </summary>
	private float lastJumpButtonTime = -10.0F;
	
	/// <summary>
	/// Used to poll the jump button for this time after the player presses the jump button. 
	/// This is done so that the user can press the jump button a little early and still auto jump
	/// when the player lands.
	/// </summary>
	private float jumpTimeout = 0.15F;
	
	
	protected override void ApplyJumping()
	{
		// Handle jump button.
		bool jumpButton = PressingJumpButton();
		
		// Check whether if we are pressing the JumpButton, or pressed it within jumpTimeout, and the
		// player is not swimming
		if ((jumpButton || Time.time < lastJumpButtonTime + jumpTimeout) && !charState.Swimming)
		{
			// Check if the player is grounded and attempt to jump
			if (charMoving.Grounded || charState.Grounded())
			{
				TryToJump();
				// The sound plays whenever the press lands here, even if TryToJump did not jump.
				if (jumpSound)
				{
					AudioSource.PlayClipAtPoint(jumpSound, transform.position);
				}
			}
			// If the player is not grounded try to double jump, on a press in this frame only
			else if (jumpButton)
			{
				// This sound also plays even if no double jump happens.
				TryToDoubleJump(jumpButton);
				if (doubleJumpSound)
				{
					AudioSource.PlayClipAtPoint(doubleJumpSound, transform.position);
				}
			}
		}
	}
	
	/// <summary>
	/// Determines whether if the player pressed the jump button.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the player pressed the jump button; otherwise, <c>false</c>.
	/// </returns>
	private bool PressingJumpButton()
	{
		bool canPlayerJump = CanPlayerJump();
		// A press while sliding or frozen is ignored and does not refresh lastJumpButtonTime.
		bool jumpButtonDown = InputButton.ButtonDown(ButtonNames.Jump) && canPlayerJump;
		
		// If the player pressed the jump button, update the last jump button time.
		if (jumpButtonDown)
		{
			lastJumpButtonTime = Time.time;
		}
		
		return jumpButtonDown;
	}
	
	/// <summary>
	/// Determines whether if the player can jump.
	/// Verifies if the player sliding or not freezed (Both player's state variables.)
	/// </summary>
	/// <returns>
	/// <c>true</c> if the player can jump; otherwise, <c>false</c>.
	/// </returns>
	private bool CanPlayerJump()
	{
		return !charState.Sliding && !charState.Freezing;
	}
	
	/// <summary>
	/// Try to jump, if character is not already jumping.
	/// </summary>
	private void TryToJump()
	{
		// Check if the player is not already jumping.
		if (!charState.Jumping)
		{
			// Poll the jump button many times after the person presses it
			// in case the player hit the button a bit early.
			if (Time.time < lastJumpButtonTime + jumpTimeout)
			{
				Jump();
			}
		}
	}
	
	/// <summary>
	/// Tryies to double jump.
	/// Verifies that the player has the double jump on, and the player is not sliding.
	/// </summary>
	/// <param name='jumpButton'>
	/// <c>true</c> if, the player is holding down the jump button; otherwise, <c>false</c>.
	/// </param>
	private void TryToDoubleJump(bool jumpButton)
	{
		// jumpButton is already true from the caller, so only the state checks matter here.
		if (jumpButton && charState.ReadyToDoubleJump() && !charState.Sliding)
		{
			DoubleJump();
		}
	}
}
