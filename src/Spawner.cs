/*
 * Trigger that, when activated with a GameObject, creates a copy of it rather than moving it. The
 * copy's pose comes from getSpawnPositionAndRotation, after which it may be scaled to this object,
 * parented, registered with ItemManager, handed to OnSpawned, given a velocity and counted against
 * a cap that destroys the oldest copy. Start must run base.Start and create the tracking list
 * before any activation. OnSpawned is the subclass hook, called after parenting but before the
 * velocity is set.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ESE Entities/Spawner")]
public class Spawner : Trigger
{
	public Transform spawnLocation;
	public Vector3 	spawnVelocity;
	public bool		scaleSpawnedObjects = false;
	public bool		shouldSpawnedObjectsCollide = false;
	public bool		randomizeSpawnRotationX = false;
	public bool		randomizeSpawnRotationY = false;
	public bool		randomizeSpawnRotationZ = false;
	/// <summary>
	/// World leaves the copy at the scene root.
	/// </summary>
	public SpawnParents	addAsChildTo;
	public SpawnType		useSpawnLocationPositionRotation;
	/// <summary>
	/// Zero or less means no cap and no tracking of copies.
	/// </summary>
	public int		maxSpawnAmount = 0;
	/// <summary>
	/// Left empty, the spawner's own object name is passed instead.
	/// </summary>
	public string	PassThisTriggerMsgNameToSpawnedObject = "";
	/// <summary>
	/// Tracked copies, oldest first.
	/// </summary>
	ArrayList spawnedGameObjects;
	
	public enum SpawnParents
	{
		World,
		This,
		spawnLocation
	}
	
	public override void Start()
	{
		base.Start();
		spawnedGameObjects = new ArrayList();
	}
	
	protected override void ActivateTrigger(Object target)
	{
		// Targets that are not GameObjects are ignored.
		GameObject targetGo = target as GameObject;
		if ( targetGo )
		{
			Vector3 spawnPosition;
			Quaternion spawnRotation;
			getSpawnPositionAndRotation(targetGo, out spawnPosition, out spawnRotation);
			
			// The target passed by the trigger acts only as a template.
			GameObject go = (GameObject)Instantiate( targetGo, spawnPosition, spawnRotation);
			Transform goTransform = go.transform;
			
			// Only the copy is scaled; the source object keeps its own scale.
			if ( scaleSpawnedObjects )
				goTransform.localScale = transform.localScale;
			
			// SpawnParents.spawnLocation leaves the copy at the root if spawnLocation is unset.
			if ( addAsChildTo == SpawnParents.This)
			{
				if ( goTransform )
				{
					goTransform.parent = transform;
				}
			}
			else if ( addAsChildTo == SpawnParents.spawnLocation )
			{
				if ( goTransform )
				{
					goTransform.parent = spawnLocation;
				}
			}
			
			if ( !shouldSpawnedObjectsCollide )
				ItemManager.Instance.addItem(go);
			
			OnSpawned(go);
			
			Rigidbody body = go.rigidbody;
			if (body)
			{
				// spawnVelocity is local: (0, 0, 5) gives 5 units per second along this object's
				// forward, or spawnLocation's when set.
				Vector3 direction = transform.TransformDirection(spawnVelocity);
				if ( spawnLocation )
					direction = spawnLocation.TransformDirection(spawnVelocity);
				body.velocity = direction;
			}
			
			// With a cap of 3, the fourth copy makes the count 4, so the first copy is removed and
			// destroyed and the count returns to 3.
			if ( maxSpawnAmount > 0 )
			{
				spawnedGameObjects.Add(go);
				if ( spawnedGameObjects.Count > maxSpawnAmount )
				{
					GameObject firstEnter = spawnedGameObjects[0] as GameObject;
					spawnedGameObjects.Remove(firstEnter);
					Destroy(firstEnter);
				}
			}

			// Tells the copy's TriggerSendMsgOnDisable which object name to hit.
			if ( go.GetComponent<TriggerSendMsgOnDisable>() )
			{
				if ( PassThisTriggerMsgNameToSpawnedObject == "" )
					go.GetComponent<TriggerSendMsgOnDisable>().nameToHit = gameObject.name;
				else
					go.GetComponent<TriggerSendMsgOnDisable>().nameToHit = PassThisTriggerMsgNameToSpawnedObject;
			}
		}
	}
	
	/// <summary>
	/// Starts from the source object's pose; Position, Rotation or Both take those parts from
	/// spawnLocation, or from this object when spawnLocation is unset, and any other SpawnType
	/// value keeps the source pose.
	/// </summary>
	private void getSpawnPositionAndRotation(GameObject spawnable, out Vector3 spawnPosition, out Quaternion spawnRotation)
	{
		// Default - use transform of the source object
		spawnPosition = spawnable.transform.position;
		spawnRotation = spawnable.transform.rotation;

		if ( spawnLocation )
		{
			if ( useSpawnLocationPositionRotation == SpawnType.Position 
				|| useSpawnLocationPositionRotation == SpawnType.Both )
				spawnPosition = spawnLocation.position;
				
			if ( useSpawnLocationPositionRotation == SpawnType.Rotation 
				|| useSpawnLocationPositionRotation == SpawnType.Both )
				spawnRotation = spawnLocation.rotation;
				
		} else
		{
			if ( useSpawnLocationPositionRotation == SpawnType.Position 
				|| useSpawnLocationPositionRotation == SpawnType.Both )
				spawnPosition = transform.position;
				
			if ( useSpawnLocationPositionRotation == SpawnType.Rotation 
				|| useSpawnLocationPositionRotation == SpawnType.Both )
				spawnRotation = transform.rotation;
		}

		// These are the rotation's Euler angles; a randomized axis replaces its angle with a value
		// from 0 to 360.
		float xValue = spawnRotation.eulerAngles.x;
		float yValue = spawnRotation.eulerAngles.y;
		float zValue = spawnRotation.eulerAngles.z;
		
		if ( randomizeSpawnRotationX )
			xValue = Random.Range(0.0f, 360.0f);
			
		if ( randomizeSpawnRotationY )
			yValue = Random.Range(0.0f, 360.0f);
			
		if ( randomizeSpawnRotationZ )
			zValue = Random.Range(0.0f, 360.0f);
						
		// Only the randomized axes change; the others keep the spawn rotation's angles.
		if ( randomizeSpawnRotationX || randomizeSpawnRotationY || randomizeSpawnRotationZ )
		{
			// The Euler angles are rebuilt only when some axis was randomized, so otherwise the
			// rotation is left exactly as chosen.
			spawnRotation = Quaternion.Euler(xValue, yValue, zValue);
		}
	}
	
	public virtual void OnSpawned(GameObject gameObject)
	{
	}
}
