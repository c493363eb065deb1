using UnityEngine;

/// <summary>
/// Base for the items the player can select; each item sets its own type when it starts.
/// </summary>
public class UsableItem : MonoBehaviour
{
	protected SelectedItemType thisItemType = SelectedItemType.None;
	
	public virtual void Start ()
	{
	}
}
