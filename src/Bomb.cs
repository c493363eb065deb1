using UnityEngine;

public class Bomb : UsableItem
{
	
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		thisItemType = SelectedItemType.karmaBomb;
	}
}
