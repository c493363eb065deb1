/*
 * Each unpaused frame, sets CharacterState.Blocking from the held Block button, unless frozen or
 * sliding. While blocking out of water, it sends DidBlock, plays a sound on the press frame and
 * enables the blade sparkles.
 */
using UnityEngine;

[AddComponentMenu("ESE Character/PlayerBlocking")]

public class PlayerBlocking : MonoBehaviour {
	
	public ParticleEmitter bladeSparkle;
	public AudioClip blockingSound;
	
	protected CharacterState charState;
	protected CharacterMoving charMoving;
	
	public void Start ()
	{
		// Falls back to CharacterAttack's emitter when none is assigned.
		if (!bladeSparkle) {
			bladeSparkle = GetComponent<CharacterAttack>().bladeSparkle;
		}
		charState = GetComponent<CharacterState>();

		charMoving = GetComponent<CharacterMoving>();
	}
	
	public void Update ()
	{
		ApplyBlocking();
	}
	
	void ApplyBlocking()
	{
		if (!HudManager.Instance.IsMenuEnabledForPause())
		{
			bool isBlocked = PressingBlockButton();

			charState.Blocking = isBlocked;

			if (isBlocked && !charState.Swimming)
			{
				TryToBlock();
			}
			
			// Sparkles stop only when the character is neither blocking nor attacking.
			if (!charState.Blocking && !charState.Attacking && bladeSparkle) {
				bladeSparkle.particleEmitter.emit = false;
			}
		}
	}
	
	bool PressingBlockButton () {
		bool isPressed = InputButton.Button(ButtonNames.Block);
		isPressed = isPressed && !charState.Freezing && !charState.Sliding;
		
		return isPressed;
	}
	
	void TryToBlock () {
		// Animation
		SendMessage("DidBlock");

		// Sound
		if (InputButton.ButtonDown(ButtonNames.Block)){
			AudioSource.PlayClipAtPoint(blockingSound, transform.position);
		}

		// VFX
		if (bladeSparkle) {
			bladeSparkle.emit = true;
		}

	}	
}
