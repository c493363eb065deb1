/*
 * Applies a single burst of damage and push to everything inside a sphere around itself when it
 * starts, then emits particles briefly and destroys its own object after explosionTime seconds.
 * Each collider found is sorted into a character controller, which is told its damage and push by
 * SendMessage, or a collider with a rigidbody, which gets damage by SendMessageUpwards and a
 * physics explosion force. Hurting and pushing are filtered separately, each by its own tag list
 * and invert flag. Damage falls linearly from explosionDamage at the centre to zero at
 * explosionRadius.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {
	/// <summary>
	/// An empty list, or any empty entry in it, matches every tag; the invert flag turns a match
	/// into a refusal.
	/// </summary>
	public string[] tagsToHurt;
	public bool invertTagsToHurt = false;
	public string[] tagsToPushBack;
	public bool invertTagsToPushBack = false;

	public float	explosionForce = 1000.0f;
	public float	explosionDamage = 100.0f;
	public float	explosionRadius = 6.0f;
	public float	upwardsModifier = 100.0f;
	public ForceMode forceMode = ForceMode.Impulse;
	public float	explosionTime = 1.5f;
	/// <summary>
	/// Scales the push sent to character controllers: with the defaults each unit of offset becomes
	/// 1000 / 50 = 20.
	/// </summary>
	public float	characterForceDivider = 50.0f;
	
	public void Start()
	{
		Vector3 explosionPosition = transform.position;
		// Work happens only once, here in Start; objects that enter the radius later are not
		// affected.
		Collider[] colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		LoopCollidersToHit(colliders, explosionPosition);
		
		StartCoroutine (fireEffect ());
		
		Destroy(gameObject, explosionTime);
	}
	
	private void LoopCollidersToHit(Collider[] colliders, Vector3 explosionPosition)
	{
		foreach (Collider hit in colliders) 
		{
			// Skips entries whose object has already been destroyed.
			if (!hit)
				continue;

			// An exact type check; colliders that are neither a character controller nor attached
			// to a rigidbody are ignored.
			if(hit.GetType() == typeof(CharacterController))
			{
				if ( IsHurtTagCorrect(hit) )
					ApplyDamageToCharacterController(hit, explosionPosition);
				if ( IsPushBackTagCorrect(hit) )
					ApplyPushBackToCharacterController(hit, explosionPosition);
			} else if (hit.rigidbody)
			{
				// A body with several colliders in range is hit once per collider.
				if ( IsHurtTagCorrect(hit) )
					ApplyDamageToRigidBody(hit.rigidbody, explosionPosition);
				if ( IsPushBackTagCorrect(hit) )
					ApplyPushBackToRigidBody(hit.rigidbody, explosionPosition);
			}
		}
	}
	
	private bool IsHurtTagCorrect(Collider hit)
	{
		return IsTagCorrect(tagsToHurt, hit.tag, invertTagsToHurt);
	}
	
	private bool IsPushBackTagCorrect(Collider hit)
	{
		return IsTagCorrect(tagsToPushBack, hit.tag, invertTagsToPushBack);
	}
	
	private bool IsTagCorrect(string[] tagsToCheck, string tagToCheckAgainst, bool invert)
	{
		// Trace: tags {"Enemy"}, invert false, tag "Enemy" gives true and "Player" gives false;
		// with invert true the results swap.
		bool isOk = invert;

		if ( tagsToCheck.Length == 0 )
		{
			isOk = !invert;
		} else
		{
			foreach ( string tagToCheck in tagsToCheck )
			{
				if ( tagToCheckAgainst.Equals(tagToCheck) || tagToCheck.Length == 0)
				{
					isOk = !invert;
				}
			}
		}
		
		return isOk;
	}
	
	private void ApplyDamageToCharacterController(Collider hit, Vector3 explosionPosition)
	{
		// A character controller may have no rigidbody, so the distance is taken from its own
		// bounds, with the same linear falloff as GetDamageFromRigidbody.
		float distance = Vector3.Distance(hit.ClosestPointOnBounds(explosionPosition), explosionPosition);
		// With radius 6 and the bounds 3 away: (1 - 0.5) * 100 = 50; the int cast later drops any
		// fraction.
		float damage = (1.0f - Mathf.Clamp01(distance / explosionRadius)) * explosionDamage;
		hit.SendMessage("ApplyExplosionDamage", (int)damage, SendMessageOptions.DontRequireReceiver);
	}
	
	private void ApplyPushBackToCharacterController(Collider hit, Vector3 explosionPosition)
	{
		Vector3 closest = hit.ClosestPointOnBounds(explosionPosition);
		// Not normalized, so the push grows with distance: 2 units away with the defaults gives a
		// vector of length 2 * 20 = 40.
		Vector3 directionPush = closest - transform.position;
		hit.SendMessage("Slam", directionPush * (explosionForce / characterForceDivider));
	}
	
	private void ApplyPushBackToRigidBody(Rigidbody body, Vector3 explosionPosition)
	{
		// Unity fades this force to zero at explosionRadius, and ForceMode.Acceleration makes the
		// result independent of the body's mass.
		body.AddExplosionForce(explosionForce, explosionPosition,
			explosionRadius, 100.0f, ForceMode.Acceleration);
	}
	
	private void ApplyDamageToRigidBody(Rigidbody body, Vector3 explosionPosition)
	{
		float damage = GetDamageFromRigidbody(body, explosionPosition);
		// SendMessageUpwards also reaches scripts on the body's parents, and no receiver is
		// required.
		body.SendMessageUpwards("ApplyExplosionDamage", (int)damage, SendMessageOptions.DontRequireReceiver);
	}
	
	private float GetDamageFromRigidbody(Rigidbody body, Vector3 explosionPosition)
	{
		Vector3 closest = body.ClosestPointOnBounds(explosionPosition);
		float distance = Vector3.Distance(closest, explosionPosition);
		float damage = 1.0f - Mathf.Clamp01(distance / explosionRadius);
		damage *= explosionDamage;
		
		return damage;
	}
	
	IEnumerator fireEffect ()
	{
		// Uses the legacy particle emitter on this object; without one the coroutine ends at once.
		if ( particleEmitter )
		{
			particleEmitter.emit = true;
			yield return new WaitForSeconds (0.5f);
			particleEmitter.emit = false;
		}
	}
}
