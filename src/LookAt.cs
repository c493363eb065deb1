/*
 * Turns its object each frame to face a target transform, or a fixed world point when no target is
 * set, using worldDirection as up. The component is enabled only while a camera sees it.
 */
using UnityEngine;

[AddComponentMenu("ESE Entities/Look at (Sprite)")]
public class LookAt : MonoBehaviour
{
	public Transform whatToLookAt;
	public Vector3	worldPosition;
	public Vector3	worldDirection;
	
	// Update is called once per frame
	public void Update()
	{
		if ( whatToLookAt != null )
		{
			transform.LookAt(whatToLookAt, worldDirection);
		} else
		{
			transform.LookAt(worldPosition, worldDirection);
		}
	}
	
	public void OnBecameVisible() {
		this.enabled = true;
	}
 
	public void OnBecameInvisible() {
		this.enabled = false;
	}
}
