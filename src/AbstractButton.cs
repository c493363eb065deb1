/*
 * Base for menu buttons that a caller polls through Event. A use, jump or attack press runs the
 * subclass's EventFired when the overridable isEventFirable check allows it.
 */
using UnityEngine;

public abstract class AbstractButton : GUIAction {
	private bool pressedCurrentFrame = false ;
	private int id ;
	private string name ;
	private Rect rectangle;

	public abstract void EventFired ();	
	
	public AbstractButton (int id)   {
		Id = id;
	}
	
	public AbstractButton (int id, string name)   {
		Id = id;
		Name = name;
	}
	
	public bool PressedCurrentFrame {
		get {
			return pressedCurrentFrame;
		}
		set {
			pressedCurrentFrame = value;
		}
	}
	
	public int Id {
		get {
			return id;
		}
		set {
			id = value;
		}
	}
	
	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}
	
	public Rect Rectangle {
		get {
			return rectangle;
		}
		set {
			rectangle = value;
		}
	}
	
	public bool Event ()   {
		
		bool pressed = IsUsePressed();
		bool fired = false;
		
		// isEventFirable is checked last, so an override's side effects only run on a press. After
		// a fire, the flag stays set only until the next call that doesn't fire, and
		// ResetInputAxes clears input so later scripts don't see this press.
		if (pressed && !PressedCurrentFrame && isEventFirable ()) {
			EventFired ();
			fired = true ;
			PressedCurrentFrame=true;
			Input.ResetInputAxes ();
			
		} else   {
			PressedCurrentFrame = false ;
		}
		
		return fired ;
	}
	
	protected virtual bool isEventFirable ()   {
		return true;
	}
	
	public bool IsUsePressed ()   {
		return InputButton.ButtonDown (ButtonNames.Use) || InputButton.ButtonDown (ButtonNames.Jump) || InputButton.ButtonDown (ButtonNames.Attack);
	}	
}
