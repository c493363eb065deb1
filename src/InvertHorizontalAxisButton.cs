/*
 * Toggle labelled Invert X Axis; each fire flips the saved InvertHorizontalAxis setting in
 * GameOptions.
 */
using UnityEngine;

[AddComponentMenu("ESE Actions/Invert Horizontal Axis Action")]
public class InvertHorizontalAxisButton : AbstractGameOptionsButton
{
	public InvertHorizontalAxisButton(int id, GameOptions gameOptions) : base (id, gameOptions, "Invert X Axis") 
	{
	}
	
	public override void OptionsEventFired(GameOptions options)
	{
		options.InvertHorizontalAxis = !options.InvertHorizontalAxis;
	}
}
