using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the items that are not meant to collide with each other: each new item ignores the
/// collisions of every item already held.
/// </summary>
[AddComponentMenu("ESE Entities/Item Manager")]
public class ItemManager : MonoBehaviour
{
	private List<GameObject> items = new List<GameObject>();
	
	private static ItemManager instance;
	
	public static ItemManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (ItemManager)FindObjectOfType(typeof(ItemManager));
				if (!instance)
				{
					Debug.LogError("ItemManager could not find itself!!");
				}
			}
			return instance;
		}
	}
	
	public void addItem(GameObject item)
	{
		// Destroyed items drop out, so the list only holds live items.
		items.RemoveAll(held => !held);
		if (items.Contains(item))
		{
			return;
		}
		
		Collider itemCollider = item.collider;
		if (itemCollider)
		{
			foreach (GameObject held in items)
			{
				if (held.collider)
				{
					Physics.IgnoreCollision(itemCollider, held.collider);
				}
			}
		}
		items.Add(item);
	}
}
