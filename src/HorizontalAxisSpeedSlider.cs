/*
 * Slider labelled Horizontal Speed, ranged 0 to 3, that reads and writes
 * GameOptions.HorizontalAxisSpeed, so every change is saved to PlayerPrefs.
 */
using UnityEngine;

[AddComponentMenu("ESE Buttons/Horizontal Axis Speed Action")]
public class HorizontalAxisSpeedSlider : AbstractGameOptionsSlider
{
	public HorizontalAxisSpeedSlider(int id, GameOptions gameOptions) : base (id, gameOptions, "Horizontal Speed")
	{
		MinValue = 0f;
		MaxValue = 3f;
	}

	public override void SetOptionsValue(GameOptions options, float value)
	{
		options.HorizontalAxisSpeed = value;
	}
	
	public override float GetOptionsValue(GameOptions options)
	{
		return options.HorizontalAxisSpeed;
	}
}
