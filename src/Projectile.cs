using UnityEngine;

[AddComponentMenu("ESE Entities/Projectile")]
[RequireComponent(typeof(Rigidbody))]
public class Projectile : Entity
{
	public GameObject explosion;

	public void OnCollisionEnter(Collision collision)
	{
		// Only the first contact point is used to place the explosion.
		ContactPoint contact = collision.contacts[0];
		Explode(contact.point);
	}

	private void Explode(Vector3 collisionPoint)
	{
		Instantiate(explosion, collisionPoint, Quaternion.identity );
		Kill();
	}
	
	public void Kill()
	{
		// fire off your particles

		ParticleEmitter emitter = GetComponentInChildren<ParticleEmitter>();
		if(emitter)
		{
			// now nullify the emitter so particles no longer clutter the Hierarchy
			emitter.emit = false;
		}

		// finish off the self destruction
		transform.DetachChildren();
		// Children were detached first, so their particles outlive this object instead of being
		// destroyed with it.
		Destroy(this.gameObject);
	}
}
