/*
 * Slider labelled Vertical Speed, ranged 0 to 3, bound to GameOptions.VerticalAxisSpeed, so every
 * change is saved to PlayerPrefs.
 */
using UnityEngine;

[AddComponentMenu("ESE Buttons/Vertical Axis Speed Action")]
public class VerticalAxisSpeedSlider : AbstractGameOptionsSlider
{
	public VerticalAxisSpeedSlider(int id, GameOptions gameOptions) : base (id, gameOptions, "Vertical Speed")
	{
		MinValue = 0f;
		MaxValue = 3f;
	}

	public override void SetOptionsValue(GameOptions options, float value)
	{
		options.VerticalAxisSpeed = value;
	}
	
	public override float GetOptionsValue(GameOptions options)
	{
		return options.VerticalAxisSpeed;
	}
}
