/*
 * Pauses or resumes the game through the GamePause singleton and ignores the trigger target.
 * Without the singleton, reading falls back to checking whether Time.timeScale is zero.
 */
using UnityEngine;
	
[AddComponentMenu("ESE Triggers/Game Pause Trigger Toggle")]
public class GamePauseTriggerToggle : TriggerToggle
{
	protected override bool GetCurrent(GameObject target)
	{
        GamePause pause = GamePause.Instance;

		if (pause)
		{
			return pause.IsPaused();
		}
		else
		{
			Debug.LogWarning("Could not find a GamePause script attached anywhere, using (Time.timeScale == 0) == paused");
			return (Time.timeScale == 0);
		}
	}
	
	protected override void SetCurrent(GameObject target, bool current)
	{
        GamePause pause = GamePause.Instance;

		if (pause)
		{
			pause.SetPause(current);
		}
		else
		{
			Debug.LogWarning("Could not find a GamePause script attached anywhere, using (Time.timeScale == 0) == paused");
		}
	
		// Runs whether or not GamePause exists: true sets the time scale to 0, and false restores
		// it to 1.
		Time.timeScale = current ? 0 : 1;
	}

	/// <summary>
	/// Pausing is global, so there is nothing per child to toggle.
	/// </summary>
	protected override void ToggleChildren(GameObject target, bool current)
	{
	}
}
