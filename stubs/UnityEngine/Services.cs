// Stand-in for the Unity engine: input, screen, application, player prefs, render settings and the log.
// Input.SetButton/SetAxis/SetJoystickNames, the settable Input.mousePosition, Screen.width/height and
// Application.platform, and Debug.lines are host controls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor }

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];
		static bool cleared;

		/// <summary>Counts from the bottom left of the screen.</summary>
		public static Vector3 mousePosition { get; set; }

		/// <summary>A button going down is seen by GetButtonDown for the rest of that frame.</summary>
		public static void SetButton(string buttonName, bool isHeld)
		{
			if (isHeld && held.Add(buttonName)) down.Add(buttonName);
			if (!isHeld) held.Remove(buttonName);
		}

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetJoystickNames(params string[] names) { joysticks = names; }

		public static bool GetButton(string buttonName) { return !cleared && held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return !cleared && down.Contains(buttonName); }

		public static float GetAxis(string axisName)
		{
			float value;
			return !cleared && axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

		/// <summary>Axes read 0 and buttons read up for the rest of the frame.</summary>
		public static void ResetInputAxes() { cleared = true; }

		internal static void EndFrame()
		{
			down.Clear();
			cleared = false;
		}

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			axes.Clear();
			joysticks = new string[0];
			cleared = false;
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1200;
		public static bool lockCursor { get; set; }

		internal static void Reset()
		{
			width = 1920;
			height = 1200;
			lockCursor = false;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		/// <summary>Sends OnApplicationQuit and ends the host's run.</summary>
		public static void Quit() { Engine.Quit(); }

		/// <summary>There is no browser here: the address is logged.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		/// <summary>Writes a blank PNG of the screen's size.</summary>
		public static void CaptureScreenshot(string filename)
		{
			MemoryStream rows = new MemoryStream();
			using (ZLibStream z = new ZLibStream(rows, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + Screen.width * 3];
				for (int y = 0; y < Screen.height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, Screen.width);
			WriteInt(header, 4, Screen.height);
			header[8] = 8;
			header[9] = 2;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", rows.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			File.WriteAllBytes(filename, png.ToArray());
		}

		static void WriteInt(byte[] buffer, int at, int value)
		{
			buffer[at] = (byte)(value >> 24);
			buffer[at + 1] = (byte)(value >> 16);
			buffer[at + 2] = (byte)(value >> 8);
			buffer[at + 3] = (byte)value;
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			WriteInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(chunk, data.Length + 8, (int)~crc);
			png.Write(chunk, 0, chunk.Length);
		}

		internal static void Reset()
		{
			platform = RuntimePlatform.WindowsPlayer;
			loadedLevel = -1;
			loadedLevelName = "";
		}
	}

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }

		internal static void Reset() { values.Clear(); }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float flareStrength { get; set; }
		public static float haloStrength { get; set; }

		static RenderSettings() { Reset(); }

		internal static void Reset()
		{
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			fog = false;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogDensity = 0.01f;
			flareStrength = 1f;
			haloStrength = 0.5f;
		}
	}

	/// <summary>Every logged line is kept in Debug.lines and printed.</summary>
	public static class Debug
	{
		public static List<string> lines = new List<string>();

		static void Write(string line)
		{
			lines.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write("" + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }

		/// <summary>A script's exception is logged and the engine goes on, as Unity does.</summary>
		public static void LogException(Exception e)
		{
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Write("Exception: " + e.GetType().Name + ": " + e.Message + " " + at);
		}

		/// <summary>Debug lines are drawn in the editor's scene view only, which this host has not.</summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>Gizmos are drawn by the editor only; the host never sends OnDrawGizmosSelected.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
