/*
 * Toggle labelled Invert Y Axis; each fire flips the saved InvertVerticalAxis setting in
 * GameOptions.
 */
using UnityEngine;

[AddComponentMenu("ESE Actions/Invert Vertical Axis Action")]
public class InvertVerticalAxisButton : AbstractGameOptionsButton
{

	public InvertVerticalAxisButton(int id, GameOptions gameOptions) : base (id, gameOptions, "Invert Y Axis") 
	{
	}
	
	public override void OptionsEventFired(GameOptions options)
	{
		options.InvertVerticalAxis = !options.InvertVerticalAxis;
	}
}
