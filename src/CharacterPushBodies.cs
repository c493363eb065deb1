using UnityEngine;

[AddComponentMenu("GALNENIX Player/Player Pushing")]
public class CharacterPushBodies : MonoBehaviour
{
	private CharacterState charState;
	
	private float pushPower = 0.50f;
	private LayerMask pushLayers = -1;
	public float downWardsPushAngle = -0.3f;
	
	public void Start ()
	{
		charState = GetComponent<CharacterState>();
	}

    public void OnControllerColliderHit (ControllerColliderHit hit)
    {
		Rigidbody body = hit.collider.attachedRigidbody;

		// no rigidbody
		if (body == null || body.isKinematic)
			return;
		
		int bodyLayerMask = 1 << body.gameObject.layer;
		
		//check if collider layer is in the push layers, if not, return.
		if ((bodyLayerMask & pushLayers.value) == 0)
			return;
	
		//can't push down bodies if angle is too narrow.
		if (hit.moveDirection.y < downWardsPushAngle)
			return;
			
		// we only push objects to the sides never up and down
		Vector3 pushDir = new Vector3 (hit.moveDirection.x, 0, hit.moveDirection.z);
		
		// This sets the velocity instead of adding force, so mass is ignored; with a MaxRunSpeed
		// of 6 a full sideways hit gives 3 units per second.
		body.velocity = pushDir * pushPower * charState.MaxRunSpeed;
    }
}
