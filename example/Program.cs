// The start: does the host's part. It registers the scenes, loads StartMenu, then runs one frame for each
// line of standard input and prints what the game drew, and a status line, when they change.
// Line format, tokens separated by spaces: "Use" presses a button for the frame, "+Block"/"-Block" holds
// and releases it, "Horizontal=1" sets an axis, "mouse=x,y" moves the mouse, "joystick=NAME" plugs a pad,
// "wait=2" runs two seconds instead of one frame; "#" starts a comment.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("StartMenu");
		Engine.Step();
		string drawn = null, status = null;
		string line;
		bool running = true;
		while (running && (line = Console.ReadLine()) != null)
		{
			line = line.Split('#')[0].Trim();
			List<string> pressed = new List<string>();
			float wait = 0f;
			foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = token.Split('=');
				if (token.StartsWith("+")) Input.SetButton(token.Substring(1), true);
				else if (token.StartsWith("-")) Input.SetButton(token.Substring(1), false);
				else if (pair[0] == "wait") wait = float.Parse(pair[1]);
				else if (pair[0] == "mouse")
				{
					string[] xy = pair[1].Split(',');
					Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
				}
				else if (pair[0] == "joystick") Input.SetJoystickNames(pair[1]);
				else if (pair.Length == 2) Input.SetAxis(pair[0], float.Parse(pair[1]));
				else
				{
					Input.SetButton(token, true);
					pressed.Add(token);
				}
			}
			Console.WriteLine("> " + line);
			running = wait > 0f ? Engine.Run(wait) : Engine.Step();
			foreach (string button in pressed) Input.SetButton(button, false);

			string now = string.Join("\n", GUI.drawn.ConvertAll(r => "  " + r));
			if (now != drawn) Console.WriteLine(now.Length > 0 ? now : "  (nothing drawn)");
			drawn = now;
			now = Status();
			if (now != status) Console.WriteLine(now);
			status = now;
		}
	}

	static string Status()
	{
		GameObject player = GameObject.FindWithTag("Player");
		return string.Format("[level {0} | player {1} | health {2} | booty {3} | item {4} | paused {5}]",
			Application.loadedLevelName, player ? player.transform.position.ToString() : "-",
			PlayerStatusManager.currentHealth, PlayerStatusManager.booty, PlayerStatusManager.selectedItem, Time.timeScale == 0f);
	}
}
