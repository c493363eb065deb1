using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with the example's scenes registered; the game's own statics
/// (player stats, pause flag) are set back as a new run would have them.
/// </summary>
public abstract class Game
{
	protected Game()
	{
		Engine.Reset();
		GameObject stats = new GameObject("Stats");
		stats.active = false;
		stats.AddComponent<PlayerStatusManager>().ResetPlayerStats();
		Engine.Reset();
		Scenes.Register();
		GamePause.Paused = false;
	}

	/// <summary>Loads the scene and runs its first frame.</summary>
	protected static void Load(string level)
	{
		Application.LoadLevel(level);
		Engine.Step();
		Engine.Step();
	}

	protected static void Press(string button)
	{
		Input.SetButton(button, true);
		Engine.Step();
		Input.SetButton(button, false);
	}

	/// <summary>Puts the mouse over the GUI point (top-left origin) and runs a frame so the GUI sees it.</summary>
	protected static void Point(float x, float y)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		Engine.Step();
	}

	protected static List<string> Texts()
	{
		return GUI.drawn.ConvertAll(r => r.text);
	}

	protected static int Drawn(string texture)
	{
		return GUI.drawn.FindAll(r => r.texture == texture).Count;
	}

	/// <summary>Runs frames for that long and tells whether the condition held in any of them.</summary>
	protected static bool Ever(System.Func<bool> condition, float seconds)
	{
		bool held = false;
		for (int i = 0; i < (int)(seconds * 60); i++)
		{
			Engine.Step();
			held |= condition();
		}
		return held;
	}

	/// <summary>How many audio sources hold that clip: one shot sounds and the sources that play it.</summary>
	protected static int Played(string clip)
	{
		int count = 0;
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
		{
			if (source.clip && source.clip.name == clip) count++;
		}
		return count;
	}

	protected static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	protected static CharacterState PlayerState { get { return Player.GetComponent<CharacterState>(); } }
	protected static T Hud<T>() where T : Component { return GameObject.Find("HUD").GetComponent<T>(); }

	protected static void NoExceptions()
	{
		Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Exception"));
	}
}
