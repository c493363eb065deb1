/*
 * Button base that hands its stored GameOptions to the subclass's OptionsEventFired when pressed.
 * With no options set, a press does nothing, yet Event still reports it as fired.
 */
using UnityEngine;

public abstract class AbstractGameOptionsButton : AbstractButton {
	private GameOptions gameOptions;
	
	public abstract void OptionsEventFired (GameOptions options);
	
	public AbstractGameOptionsButton (int id, GameOptions gameOptions, string name) : base (id, name)   {
		this.GameOptions= gameOptions;
	}
	
	public GameOptions GameOptions {
		get {
			return gameOptions;
		}
		set {
			gameOptions = value;
		}
	}
	
	public override void EventFired ()   {
		if(GameOptions != null)   {
			OptionsEventFired (gameOptions);
		}		
	}
}
