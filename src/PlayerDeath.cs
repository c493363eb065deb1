/*
 * Runs the player's death sequence. Die freezes the character, makes it invulnerable, plays an
 * optional sound and starts FadeOutAndRespawn. That coroutine fades to black, moves the player to
 * the current respawn point, fades back in, unfreezes the player and starts health regeneration,
 * then fires the respawn's trigger after respawnDelayEffect. charState is fetched in Start, so Die
 * must not run before Start.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Player death.
/// </summary>
[AddComponentMenu("ESE Player/Player Death")]
public class PlayerDeath : MonoBehaviour
{	
	public AudioClip fallSound = null;
	public AudioClip genericDeathSound = null;
	public float respawnDelayEffect;
	public float deathFadeOutFactor = 0.01f;
	public float deathFadeOutTime = 0.2f;
	public float deathFadeInFactor = 0.01f;
	public float deathFadeInTime = 0.6f;
	
	private CharacterState charState;
	
	public void Start()
	{
		charState = GetComponent<CharacterState>();
	}
	
	/// <summary>
	/// Call this when the player dies.
	/// </summary>
	public void Die()
	{
		// Zeroes all input axes so a held direction does not carry into the death sequence.
		Input.ResetInputAxes();
		charState.Invulnerable = true;
		charState.Freezing = true;
		if (genericDeathSound)
		{
			AudioSource.PlayClipAtPoint(genericDeathSound,transform.position);
		}
		
		StartCoroutine(FadeOutAndRespawn());
	}
	
	/// <summary>
	/// A coroutine that will fade out the screen and respawn player.
	/// </summary>
	public IEnumerator FadeOutAndRespawn()
	{
		yield return StartCoroutine(TransitionManager.Instance.FadeOut(Color.black, deathFadeOutFactor, deathFadeOutTime));
		
		// The teleport happens while the screen is fully black, between the two fades, so it is
		// never seen.
		ResetPosition();
		
		yield return StartCoroutine(TransitionManager.Instance.FadeIn(Color.black, deathFadeInFactor, deathFadeInTime));
		
		// The player stays frozen and invulnerable until the fade-in has finished.
		ResetPlayer();
		
		yield return new WaitForSeconds(respawnDelayEffect);

		Respawn respawn = Respawn.CurrentRespawn;
		if (respawn)
		{
            respawn.DoActivateTrigger();
		}
	}
	
	public void ResetPlayer()
	{
		charState.Invulnerable = false;
		charState.Freezing = false;
		PlayerStatusManager.Instance.RegenerateToRegenerationLevel();
	}
	
	private void StopAnimations()
	{
		CharacterAnimation characterAnimation = GetComponent<CharacterAnimation>();
		characterAnimation.StopAnimations();
	}
	
	
	private void ResetPosition()
	{
		// If Respawn.CurrentRespawn is null, these defaults put the player at the world origin
		// with no rotation.
		Vector3 position = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		
		Respawn respawn = Respawn.CurrentRespawn;
        if (respawn)
        {
			position = respawn.transform.position;
		    rotation = respawn.transform.rotation;
        }
		
		animation.Play("idle");
		ResetPlayerPosition(position);
		ResetPlayerRotation(rotation);
		ResetPlayerVelocity();
		
		// This reads transform.forward, so it must run after ResetPlayerRotation. For a respawn at
		// (0,0,0) facing +Z, the camera lands at (0,1,-4).
		Camera.main.transform.position = 
			position - 
			transform.forward * 4f +
			Vector3.up;
		
		OrbitalCamera playerCam = GetComponentInChildren<OrbitalCamera>();
		playerCam.ResetCamera();
	}
	
	private void ResetPlayerPosition(Vector3 respawnPosition)
	{
		// Respawn is at foot so we bias heights upward a bit
		transform.position = respawnPosition + Vector3.up;
	}

	private void ResetPlayerRotation(Quaternion respawnRotation)
	{
		transform.rotation = respawnRotation;
	}
	
	// Player shouldn't be able to carry any momentum through to his next life
	private void ResetPlayerVelocity()
	{
		CharacterDirection direction = GetComponent< CharacterDirection >(); 
		direction.slammed = false;
		direction.MoveSpeed = 0;
	}
}
