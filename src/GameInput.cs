/*
 * Turns the camera axes into rotation speeds: axis value times 150 times the player's speed
 * option, negated when that axis is inverted.
 */
using UnityEngine;

public class GameInput {
	public static float GetCameraHorizontalSpeed()
	{
		// Example: axis 0.5 with speed option 2 gives 0.5 * 150 * 2 = 150.
		float speed = InputButton.Axis(ButtonNames.CameraX) * 150.0f * GameOptions.Instance.HorizontalAxisSpeed;
		if(GameOptions.Instance.InvertHorizontalAxis)
		{
			speed = -speed;
		}
		return speed;
	}
	
	public static float GetCameraVerticalSpeed()
	{
		float speed = InputButton.Axis(ButtonNames.CameraY) * 150.0f * GameOptions.Instance.VerticalAxisSpeed;
		if(GameOptions.Instance.InvertVerticalAxis)
		{
			speed = -speed;
		}
		return speed;
	}
}
