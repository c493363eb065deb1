/*
 * Base for triggers that set a boolean state on a target to on, off or its inverse. Subclasses
 * supply how that state is read, written and pushed to children. Activation reads the current
 * value, computes the new one through SetToggleTo, writes it back, and passes it to ToggleChildren
 * when toggleChildren is set.
 */
using UnityEngine;

public abstract class TriggerToggle : Trigger
{
	public	ToggleType	toggleType		=	ToggleType.On;
	public	bool		toggleChildren	=	false;
	
	//abstract functions which need to be implemented by the triggers that extend it
	abstract protected	bool		GetCurrent(GameObject target);
	abstract protected	void		SetCurrent(GameObject target, bool current);	
	abstract protected	void		ToggleChildren(GameObject target, bool current);
	
	protected override void ActivateTrigger(Object target) {
		GameObject gameTarget = target as GameObject;
		if(gameTarget) {
			bool current = Toggle(gameTarget);
			
			if(toggleChildren) {
				ToggleChildren(gameTarget, current);
			}
		}
		
	}
	
	protected override void ActivateTrigger() {
		// With no target, subclasses receive null in GetCurrent and SetCurrent, and children are
		// never toggled.
		Toggle(null);
	}
		
	protected bool Toggle(GameObject gameTarget) {
		bool current = GetCurrent(gameTarget);
		bool toggled = SetToggleTo(current);
		SetCurrent(gameTarget, toggled);
		return toggled;
	}
	
	protected bool SetToggleTo(bool current) {
		bool toggled = false;
		
		switch(toggleType) {
			case ToggleType.Off:
				toggled = false;
				break;
			case ToggleType.On:
				toggled = true;
				break;
			case ToggleType.Toggle:
				// Only this mode depends on the read value: current true gives false, current
				// false gives true.
				toggled = !current;
				break;
		}
		
		return toggled;
	}
}
