/*
 * Button that switches screens. On its first fire it enables every GUI in the "to" list, disables
 * every GUI in the "from" list and calls the OnEventFired hook; later fires do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeDisplayedGuiButton : AbstractButton {
	
	private List<IGameGUI> from ;
	private List<IGameGUI> to ;
	
	private bool hasBeenTriggered= false ;
	
	public ChangeDisplayedGuiButton (int id, string name) : base (id, name)   {
		 from = new List<IGameGUI> ();
		 to = new List<IGameGUI>();
	}
		
	public void AddFromGUI (IGameGUI from)   {
		this.from.Add (from);
	}
	
	public void AddToGUI (IGameGUI to)   {
		this.to.Add (to);
	}
	
	public override void EventFired ()   {
		if (!hasBeenTriggered) {
			
			// A GUI in both lists ends up disabled, because "from" is applied second.
			EnableGUIs (to, true);
			EnableGUIs (from, false);
			hasBeenTriggered = true ;			
			OnEventFired ();
		}
	}
	
	private void EnableGUIs (List<IGameGUI> guis, bool enable)   {
		foreach (IGameGUI gui in guis) {
			gui.EnableGUI = enable;
		}
	}
	
	protected virtual void OnEventFired ()   {}

}
