/*
 * Plays the land animation, sound and a timed particle burst, and the swim animation.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ESE Player/Player Animation")]
[RequireComponent(typeof(CharacterState))]
public class PlayerAnimations : CharacterAnimation {

	public ParticleEmitter landingParticle;
	public AudioClip landSound;

	public IEnumerator DidLand()
	{
		// The landing is skipped while sliding, swimming or hanging.
		if (!charState.Sliding && !charState.Swimming && !charState.Hanging)
		{
			animation.Play("land");
			if (landSound) {AudioSource.PlayClipAtPoint(landSound, transform.position);}
		
			// Emit Landing Particle
			landingParticle.emit = true;
			// Particles emit for maxEnergy seconds and then stop.
			yield return new WaitForSeconds(landingParticle.maxEnergy);
			landingParticle.emit = false;
		}
	}

	public void DidSwim () {
		animation.Play("swim_forward");
	}
}
