/*
 * Base for menu sliders that a caller polls through Event. A use, jump, attack or item press runs
 * the right-step handler, and a block press runs the left-step one.
 */
using UnityEngine;

public abstract class AbstractSlider : GUIAction {
	private int id ;
	private string name ;
	private Rect rectangle;

	public abstract void SliderToRightEventFired ();	
	public abstract void SliderToLeftEventFired ();	
	
	public AbstractSlider (int id)   {
		Id = id;
	}
	
	public AbstractSlider (int id, string name)   {
		Id = id;
		Name = name;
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
		bool right = IsUsePressed();		
		bool left  = IsBlockPressed();	
		bool fired = false;
		
		// Right wins when both are pressed on the same call. There is no once-per-press flag as in
		// AbstractButton, so every call that sees a press fires a step.
		if (right) {
			SliderToRightEventFired ();
			fired = true ;
		} else if (left) {
			SliderToLeftEventFired ();
			fired = true ;
		}
		
		return fired ;
	}
	
	public bool IsUsePressed ()   {
		return InputButton.ButtonDown (ButtonNames.Use) || InputButton.ButtonDown (ButtonNames.Jump) || InputButton.ButtonDown (ButtonNames.Attack) || InputButton.ButtonDown (ButtonNames.Item);
	}	
	
	public bool IsBlockPressed ()   {
		return InputButton.ButtonDown (ButtonNames.Block); 
	}
}
