/*
 * Marks a player's CharacterState as in water while its collider is inside this trigger volume,
 * and sends it DidSwim on each entry.
 */
using UnityEngine;

[AddComponentMenu("GALNENIX Triggers/Water")]
public class WaterTrigger : MonoBehaviour 
{
	
	CharacterState charState;
	
	public WaterTrigger () {}

	
	public void Start()
	{
	}
	
	public void OnTriggerEnter( Collider other )
	{
		charState = other.GetComponent<CharacterState>();
	
		if( other.tag == "Player" )
		{
			// Prints only on the change from out of water to in water, not on repeated entries.
			if( charState.InWater == false ) 
			{
				print( "We are in water!!!!" );				
			}
			
			charState.InWater = true;
			other.SendMessage("DidSwim", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnTriggerExit( Collider other )
	{
		charState = other.GetComponent<CharacterState>();
	
		if( other.tag == "Player" )
		{
			charState.InWater = false;
		}
	}
}
