/*
 * Checkpoint that the player activates by touching it; one static CurrentRespawn is shared by
 * every instance, so only one checkpoint is active at a time. Start looks up four named child
 * particle emitters, and a checkpoint flagged initialRespawn becomes current at once. Entering
 * another checkpoint sets the previous one inactive and swaps the visible plates.
 */
using UnityEngine;

[AddComponentMenu("ESE Entities/Respawn")]
public class Respawn : MonoBehaviour {
	public bool		initialRespawn;
	private ParticleEmitter emitterInactive;
	private ParticleEmitter emitterRespawn1;
	private ParticleEmitter emitterRespawn2;
	private ParticleEmitter emitterRespawn3;
	public string	tagToEnableRespawn = "Player";

	/// <summary>
	/// Shared by all instances; it stays null until a checkpoint starts with initialRespawn or is
	/// entered.
	/// </summary>
	private static Respawn currentRespawn;
	public static Respawn CurrentRespawn
	{
		get
		{
			return currentRespawn;
		} set
		{
			currentRespawn = value;
		}
	}

	public void Start()
	{
		// Each of these named children must exist with a ParticleEmitter, or Start stops with an
		// exception.
		Transform inactive = transform.Find("RSParticlesInactive");
		emitterInactive = inactive.GetComponent("ParticleEmitter") as ParticleEmitter;

		Transform respawn1 = transform.Find("RSParticlesRespawn1");
		emitterRespawn1 = respawn1.GetComponent("ParticleEmitter") as ParticleEmitter;

		Transform respawn2 = transform.Find("RSParticlesRespawn2");
		emitterRespawn2 = respawn2.GetComponent("ParticleEmitter") as ParticleEmitter;

		Transform respawn3 = transform.Find("RSParticlesRespawn3");
		emitterRespawn3 = respawn3.GetComponent("ParticleEmitter") as ParticleEmitter;
		
		if ( initialRespawn )
		{
			SetActive();
			CurrentRespawn = this;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		// Re-entering the current checkpoint does nothing, so the plates and particles are not
		// reset.
		if ( other.tag == tagToEnableRespawn && CurrentRespawn != this)
		{
			if ( CurrentRespawn != null )
				CurrentRespawn.SetInactive();
			CurrentRespawn = this;
			
			SetActive();
		}
	}
	
	public void SetActive()
	{
		transform.Find("annha_plate").renderer.enabled = true;
		transform.Find("skull_plate").renderer.enabled = false;
		// The idle particles run only while a checkpoint is inactive.
		emitterInactive.emit = false;
	}

	public void SetInactive()
	{
		transform.Find("annha_plate").renderer.enabled = false;
		transform.Find("skull_plate").renderer.enabled = true;
		emitterInactive.emit = true;
	}
	
	public void DoActivateTrigger()
	{
		// Fires one burst from each of the three respawn emitters.
		emitterRespawn1.Emit();
		emitterRespawn2.Emit();
		emitterRespawn3.Emit();
	}
}
