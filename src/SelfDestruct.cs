/*
 * Destroys its object selfDestructTime seconds after Start; negative times, the default, never do.
 */
using UnityEngine;

[AddComponentMenu("ESE Entities/Self Destruct")]
public class SelfDestruct : MonoBehaviour
{
	public float selfDestructTime = -1f;
	
	public void Start()
	{
		if ( selfDestructTime >= 0 )
		{
			Destroy(gameObject, selfDestructTime);
		}
	}
}
