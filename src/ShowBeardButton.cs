/*
 * Toggle labelled Show beard that flips GameOptions.ShowBeard and sets the beard renderer to
 * match; the flag is not saved between sessions.
 */
using UnityEngine;

[AddComponentMenu("ESE Actions/Beard Button")]
public class ShowBeardButton : AbstractGameOptionsButton
{
	private GameObject beard;
	public GameObject Beard
	{
		get{return beard;}
		set{beard = value;}
	}
	
	public ShowBeardButton(int id, GameOptions gameOptions, GameObject beard) : base (id, gameOptions, "Show beard") 
	{
		Beard = beard;
	}
	
	public override void OptionsEventFired(GameOptions options)
	{
		options.ShowBeard = !options.ShowBeard;
		Beard.renderer.enabled = options.ShowBeard;
	}
}
