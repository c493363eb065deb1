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
	public SpawnParents	addAsChildTo;
	public SpawnType		useSpawnLocationPositionRotation;
	public int		maxSpawnAmount = 0;
	public string	PassThisTriggerMsgNameToSpawnedObject = "";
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
		GameObject targetGo = target as GameObject;
		if ( targetGo )
		{
			// This scales the source object itself, not only the copy, so later copies inherit the
			// change too.
			if ( scaleSpawnedObjects )
				targetGo.transform.localScale = transform.localScale;
				
			Vector3 spawnPosition;
			Quaternion spawnRotation;
			getSpawnPositionAndRotation(targetGo, out spawnPosition, out spawnRotation);
			
			GameObject go = (GameObject)Instantiate( targetGo, spawnPosition, spawnRotation);
			Transform goTransform = go.transform;
			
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
			
			// Spawned objects are handed to ItemManager only when they are not meant to collide.
			if ( !shouldSpawnedObjectsCollide )
				ItemManager.Instance.addItem(go);
			
			OnSpawned(go);
			
			// Velocity is set after parenting and OnSpawned, so it is the last word on the body's
			// motion.
			Rigidbody spawnRD = go.rigidbody;
			if (spawnRD)
			{
				Vector3 direction = transform.TransformDirection(spawnVelocity);
				// spawnVelocity is in local space: the spawn location's axes when one is set,
				// otherwise this object's.
				if ( spawnLocation )
					direction = spawnLocation.TransformDirection(spawnVelocity);
				spawnRD.velocity = direction;
			}
			
			// A cap of zero or less keeps no list and never destroys anything.
			if ( maxSpawnAmount > 0 )
			{
				spawnedGameObjects.Add(go);
				// Oldest first: with a cap of 3, the fourth spawn destroys the first.
				if ( spawnedGameObjects.Count > maxSpawnAmount )
				{
					GameObject firstEnter = spawnedGameObjects[0] as GameObject;
					spawnedGameObjects.Remove(firstEnter);
					Destroy(firstEnter);
				}
			}

			if ( go.GetComponent<TriggerSendMsgOnDisable>() )
			{
				// An empty override passes this object's own name to the spawned receiver.
				if ( PassThisTriggerMsgNameToSpawnedObject == "" )
					go.GetComponent<TriggerSendMsgOnDisable>().nameToHit = gameObject.name;
				else
					go.GetComponent<TriggerSendMsgOnDisable>().nameToHit = PassThisTriggerMsgNameToSpawnedObject;
			}
		}
	}
	
	private void getSpawnPositionAndRotation(GameObject spawnable, out Vector3 spawnPosition, out Quaternion spawnRotation)
	{
		// Default - use transform of the source object
		spawnPosition = spawnable.transform.position;
		spawnRotation = spawnable.transform.rotation;

		// When no spawn location is set, this spawner's own transform stands in for it.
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

		// These are the quaternion's x, y and z parts, not Euler angles; a randomized axis
		// replaces its part with a value from 0 to 2.
		float xValue = spawnRotation.x;
		float yValue = spawnRotation.y;
		float zValue = spawnRotation.z;
		
		if ( randomizeSpawnRotationX )
			xValue = Random.Range(0.0f, 2.0f);
			
		if ( randomizeSpawnRotationY )
			yValue = Random.Range(0.0f, 2.0f);
			
		if ( randomizeSpawnRotationZ )
			zValue = Random.Range(0.0f, 2.0f);
						
		// The mixed parts are used as a look direction, so the result is a fresh facing rather
		// than a small tweak.
		if ( randomizeSpawnRotationX || randomizeSpawnRotationY || randomizeSpawnRotationZ )
		{
			Vector3 direction = new Vector3(xValue, yValue, zValue);
			spawnRotation = Quaternion.LookRotation( direction );
		}
	}
	
	public virtual void OnSpawned(GameObject gameObject)
	{
	}
}
