/*
 * Puts the Rigidbody to sleep on Awake when startAsleep is set.
 */
using UnityEngine;

[AddComponentMenu("ESE Entities/Entity")]
[RequireComponent (typeof(Rigidbody))]
public class Entity : MonoBehaviour
{
    public bool startAsleep = true;
	
	public void Awake()
	{
		if( startAsleep && rigidbody )
		{
			rigidbody.Sleep();
		}
	}
}
