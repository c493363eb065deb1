// Stand-in for the Unity engine: the immediate-mode GUI, recorded instead of drawn, and textures.
// GUI.drawn (the last frame's draw records) is a host control.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>A blank placeholder with a name and a size.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Pixels are not kept: nothing is drawn, so a texture is its name and size.</summary>
		public void SetPixel(int x, int y, Color color) { }

		/// <summary>Nothing is uploaded to a graphics card here.</summary>
		public void Apply() { }
	}

	public class GUIContent
	{
		public string text { get; set; }
		public string tooltip { get; set; }

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public string name { get; set; }
		public GUIStyleState normal { get; } = new GUIStyleState();

		public GUIStyle() { name = ""; }

		/// <summary>A string names a style of the skin.</summary>
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
	}

	public class GUISkin : ScriptableObject { }

	public class GUI
	{
		/// <summary>One draw call: kind, text or texture name, and its screen rect.</summary>
		public class Record
		{
			public string kind;
			public string text;
			public string texture;
			public Rect rect;
			public Color color;

			public override string ToString()
			{
				string what = texture != null ? "[" + texture + "]" : "\"" + text + "\"";
				return string.Format("{0} {1} at ({2:0},{3:0} {4:0}x{5:0})", kind, what, rect.x, rect.y, rect.width, rect.height)
					+ (color.a < 1f ? string.Format(" alpha {0:0.00}", color.a) : "");
			}
		}

		public static List<Record> drawn = new List<Record>();
		static List<Record> recording = new List<Record>();
		static List<Vector2> groups = new List<Vector2>();

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; }
		public static string tooltip { get; set; }

		internal static Vector2 GroupOffset
		{
			get
			{
				Vector2 offset = new Vector2(0, 0);
				foreach (Vector2 g in groups) offset = new Vector2(offset.x + g.x, offset.y + g.y);
				return offset;
			}
		}

		static void Draw(string kind, Rect position, string text, Texture image)
		{
			Vector2 offset = GroupOffset;
			Vector3 topLeft = matrix.MultiplyPoint(new Vector3(position.x + offset.x, position.y + offset.y, 0));
			Vector3 bottomRight = matrix.MultiplyPoint(new Vector3(position.x + offset.x + position.width, position.y + offset.y + position.height, 0));
			recording.Add(new Record
			{
				kind = kind,
				text = text,
				texture = image != null ? image.name : null,
				rect = new Rect(topLeft.x, topLeft.y, bottomRight.x - topLeft.x, bottomRight.y - topLeft.y),
				color = color
			});
		}

		public static void Label(Rect position, string text) { Draw("Label", position, text, null); }
		public static void Label(Rect position, GUIContent content) { Draw("Label", position, content.text, null); }
		public static void Label(Rect position, Texture image) { Draw("Label", position, null, image); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text, style.normal.background); }
		public static void Box(Rect position, string text) { Draw("Box", position, text, null); }
		public static void Box(Rect position, Texture image) { Draw("Box", position, null, image); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, text, style.normal.background); }
		public static void DrawTexture(Rect position, Texture image) { Draw("DrawTexture", position, null, image); }

		/// <summary>The scripts act on Use, Jump and Attack, not on clicks, so a button never reports one.</summary>
		public static bool Button(Rect position, GUIContent content)
		{
			Draw("Button", position, content.text, null);
			return false;
		}

		public static bool Toggle(Rect position, bool value, GUIContent content)
		{
			Draw("Toggle", position, content.text + (value ? " [x]" : " [ ]"), null);
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Draw("HorizontalSlider", position, value.ToString("0.00"), null);
			return value;
		}

		public static void BeginGroup(Rect position) { groups.Add(new Vector2(position.x, position.y)); }
		public static void EndGroup() { groups.RemoveAt(groups.Count - 1); }
		/// <summary>Keyboard focus is not modelled: the menus pick their control from their own selection.</summary>
		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { }

		/// <summary>Each behaviour's OnGUI starts with the matrix, colour and groups reset.</summary>
		internal static void ResetState()
		{
			matrix = Matrix4x4.identity;
			color = Color.white;
			groups.Clear();
		}

		internal static void BeginFrame() { recording = new List<Record>(); }

		internal static void EndFrame()
		{
			drawn = recording;
			ResetState();
		}

		internal static void Reset()
		{
			drawn = new List<Record>();
			recording = new List<Record>();
			ResetState();
			skin = null;
			tooltip = null;
		}
	}

	public class GUIUtility
	{
		/// <summary>Undoes GUI.matrix and the open groups.</summary>
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			Vector3 p = GUI.matrix.InverseMultiplyPoint(screenPoint);
			Vector2 offset = GUI.GroupOffset;
			return new Vector2(p.x - offset.x, p.y - offset.y);
		}
	}

	public class GUIElement : Behaviour { }

	/// <summary>Drawn by the engine over the scene, not through OnGUI, so it is not recorded.</summary>
	public sealed class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
	}
}
