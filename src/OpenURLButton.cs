/*
 * Button that asks the platform to open its stored URL every time it fires.
 */
using UnityEngine;

public class OpenURLButton : AbstractButton {
	
	private string url ;
	
	public OpenURLButton (int id, string name, string url) : base (id, name)   {
		this.url =  url ;
	}
	
	public override void EventFired ()   {
		Application.OpenURL (url);
	}
}
