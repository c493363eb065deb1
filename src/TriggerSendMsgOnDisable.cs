using UnityEngine;

[AddComponentMenu("GALNENIX Triggers/Trigger By Tag")]
public class TriggerSendMsgOnDisable : MonoBehaviour 
{
	public string nameToHit;
	public string msgToSend;
	
	GameObject obj = null;
	
	public void OnDisable()
	{
		this.ActivateTrigger( null );
	}
	
	protected void ActivateTrigger (Object target)
	{
		// Looked up by name on every disable; GameObject.Find sees only active objects, so an
		// inactive, missing or destroyed receiver gets nothing.
		obj = GameObject.Find( nameToHit );
		if ( obj )
			obj.SendMessage( msgToSend );
	}
}
