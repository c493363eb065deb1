/*
 * Usable item that marks itself as the compass and adds a LookAt aimed at whatToLookAt.
 */
using UnityEngine;

public class Compass : UsableItem
{
	public Transform whatToLookAt;
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		
		thisItemType = SelectedItemType.Compass;
		
		gameObject.AddComponent<LookAt>();
		GetComponent<LookAt>().whatToLookAt = whatToLookAt;
	}
}
