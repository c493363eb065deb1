/*
 * Trigger that, when activated with a GameObject, moves that object itself instead of copying it.
 * The target is first scaled to this object if asked, then placed at the pose from
 * getTeleportPositionAndRotation, optionally parented here, registered with ItemManager, passed to
 * OnTeleported, and given a velocity. A capped list of distinct teleported objects destroys the
 * oldest one when a new object goes over maxSpawnAmount. Start must create that list before any
 * activation.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ESE Entities/Teleporter")]
public class Teleporter : Trigger
{
	public Transform spawnLocation;
	public Vector3 	spawnVelocity; // final velocity, in local coordinates. ie, forward = infront of player
	public bool		scaleSpawnedObjects = false;
	public bool		shouldSpawnedObjectsCollide = false;
	public bool		randomizeTeleportSpawnRotationX;
	public bool		randomizeTeleportSpawnRotationY;
	public bool		randomizeTeleportSpawnRotationZ;
	/// <summary>
	/// When set, the teleported object becomes a child of this trigger.
	/// </summary>
	public bool		addAsChildToThisTransform = false;
	public SpawnType		useSpawnLocationPositionRotation;
	/// <summary>
	/// Zero or less means no cap and no tracking.
	/// </summary>
	public int		maxSpawnAmount = 0;
	/// <summary>
	/// Distinct teleported objects, oldest first.
	/// </summary>
	ArrayList spawnedGameObjects;

	public void Start()
	{
		base.Start();
		spawnedGameObjects = new ArrayList();
	}
	
	protected override void ActivateTrigger(Object target)
	{
		GameObject targetGo = target as GameObject;
		if ( targetGo )
		{
			// This changes the target's own scale, and it lasts after the teleport.
			if ( scaleSpawnedObjects )
				targetGo.transform.localScale = transform.localScale;
				
			Vector3 teleportPosition;
			Quaternion teleportRotation;
			getTeleportPositionAndRotation(targetGo, out teleportPosition, out teleportRotation);
			
			Transform targetTransform = targetGo.transform;
			// The pose is written straight to the transform; the velocity is replaced afterwards.
			targetTransform.position = teleportPosition;
			targetTransform.rotation = teleportRotation;

			if ( addAsChildToThisTransform )
			{
				if ( targetTransform )
				{
					targetTransform.parent = transform;
				}
			}
			
			if ( !shouldSpawnedObjectsCollide )
				ItemManager.Instance.addItem(targetGo);
			
			OnTeleported(targetGo);
			
			Rigidbody body = targetGo.rigidbody;
			if (body)
			{
				// spawnVelocity is local: (0, 0, 5) sends the object 5 units per second along this
				// trigger's forward, or spawnLocation's when set.
				Vector3 direction = transform.TransformDirection(spawnVelocity);
				if ( spawnLocation )
					direction = spawnLocation.TransformDirection(spawnVelocity);
				body.velocity = direction;
			}
			
			// Each object is listed once, so teleporting the same one again never goes over the cap
			// and destroys it; a new one over the cap destroys the oldest.
			if ( maxSpawnAmount > 0 )
			{
				if ( !spawnedGameObjects.Contains(targetGo) )
					spawnedGameObjects.Add(targetGo);
				if ( spawnedGameObjects.Count > maxSpawnAmount )
				{
					// With a cap of 2 after objects A and B, teleporting C makes the list A, B, C,
					// so A is removed and destroyed.
					GameObject firstEnter = spawnedGameObjects[0] as GameObject;
					spawnedGameObjects.Remove(firstEnter);
					Destroy(firstEnter);
				}
			}
		}
	}
	
	/// <summary>
	/// Uses the same pose rules as Spawner: the object's own pose by default, with Position,
	/// Rotation or Both taken from spawnLocation, or from this trigger when spawnLocation is unset.
	/// </summary>
	private void getTeleportPositionAndRotation(GameObject toBeTeleported, out Vector3 teleportPosition, out Quaternion teleportRotation)
	{
		// Default - use transform of the source object
		teleportPosition = toBeTeleported.transform.position;
		teleportRotation = toBeTeleported.transform.rotation;

		if ( spawnLocation )
		{
			if ( useSpawnLocationPositionRotation == SpawnType.Position 
				|| useSpawnLocationPositionRotation == SpawnType.Both )
				teleportPosition = spawnLocation.position;
				
			if ( useSpawnLocationPositionRotation == SpawnType.Rotation 
				|| useSpawnLocationPositionRotation == SpawnType.Both )
				teleportRotation = spawnLocation.rotation;
				
		} else
		{
			if ( useSpawnLocationPositionRotation == SpawnType.Position 
				|| useSpawnLocationPositionRotation == SpawnType.Both )
				teleportPosition = transform.position;
				
			if ( useSpawnLocationPositionRotation == SpawnType.Rotation 
				|| useSpawnLocationPositionRotation == SpawnType.Both )
				teleportRotation = transform.rotation;
		}

		// As in Spawner, these are Euler angles, and a randomized axis gets an angle from 0 to 360
		// while the others keep theirs.
		float xValue = teleportRotation.eulerAngles.x;
		float yValue = teleportRotation.eulerAngles.y;
		float zValue = teleportRotation.eulerAngles.z;
		
		if ( randomizeTeleportSpawnRotationX )
			xValue = Random.Range(0.0f, 360.0f);
			
		if ( randomizeTeleportSpawnRotationY )
			yValue = Random.Range(0.0f, 360.0f);
			
		if ( randomizeTeleportSpawnRotationZ )
			zValue = Random.Range(0.0f, 360.0f);
						
		if ( randomizeTeleportSpawnRotationX || randomizeTeleportSpawnRotationY || randomizeTeleportSpawnRotationZ )
		{
			teleportRotation = Quaternion.Euler(xValue, yValue, zValue);
		}
	}

	public virtual void OnTeleported(GameObject gameObject)
	{
	}
}
