//Stands in for the Unity engine's immediate GUI: each control drawn is recorded for the host, and
//a control answers the click, text or slider value that the host gave it for this frame
using System.Globalization;

namespace UnityEngine
{
	public static class GUI
	{
		public static bool enabled = true;
		public static Color color = new Color(1, 1, 1);
		public static int depth;
		public static string clicked;
		public static int typedField;
		public static string typedText;
		public static float? slid;
		static GUISkin currentSkin;
		static GUISkin defaultSkin = new GUISkin();
		static int textFields;

		public static GUISkin skin
		{
			get { return currentSkin ?? defaultSkin; }
			set { currentSkin = value; }
		}

		//Each script's OnGUI starts from the default state
		internal static void Reset()
		{
			enabled = true;
			color = new Color(1, 1, 1);
			currentSkin = null;
		}

		internal static void Clear()
		{
			clicked = null;
			typedField = 0;
			slid = null;
			textFields = 0;
		}

		//What is drawn fully transparent is not seen
		internal static void Record(string kind, string text)
		{
			if (color.a > 0)
				Host.drawn.Add(kind + " " + text + (enabled ? "" : " (disabled)"));
		}

		public static void Label(Rect position, string text)
		{
			Record("Label", text);
		}

		public static void Box(Rect position, string text)
		{
			Record("Box", text);
		}

		public static void Box(Rect position, Texture image)
		{
			Record("Box", image == null ? "" : image.name);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("Texture", image == null ? "" : image.name);
		}

		public static bool Button(Rect position, string text)
		{
			Record("Button", text);
			// Unity's Button reports a mouse click inside its rectangle; this stub returns true
			// only when the host named this text as clicked and GUI.enabled is set, then consumes
			// the click.
			if (!enabled || clicked != text)
				return false;
			clicked = null;
			return true;
		}

		public static string TextField(Rect position, string text)
		{
			textFields++;
			if (textFields == typedField)
				text = typedText;
			Record("TextField", text);
			return text;
		}

		internal static int Toolbar(int selected, string[] texts)
		{
			Record("Toolbar", string.Join(" | ", texts));
			int index = Array.IndexOf(texts, clicked);
			if (!enabled || index < 0)
				return selected;
			clicked = null;
			return index;
		}

		internal static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			if (enabled && slid.HasValue)
				value = Mathf.Clamp(slid.Value, leftValue, rightValue);
			Record("Slider", value.ToString(CultureInfo.InvariantCulture));
			return value;
		}
	}

	public static class GUILayout
	{
		static Rect next = new Rect(0, 0, 0, 0);

		public static void Label(string text)
		{
			GUI.Label(next, text);
		}

		public static void Box(Texture image)
		{
			GUI.Box(next, image);
		}

		public static bool Button(string text)
		{
			return GUI.Button(next, text);
		}

		public static int Toolbar(int selected, string[] texts)
		{
			return GUI.Toolbar(selected, texts);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			return GUI.HorizontalSlider(value, leftValue, rightValue);
		}

		/// <summary>
		/// This stub ignores the rectangle and starts no layout group, unlike Unity, whose
		/// BeginArea confines the following GUILayout controls to that area.
		/// </summary>
		public static void BeginArea(Rect screenRect)
		{
		}

		//The area's background and size are recorded
		public static void BeginArea(Rect screenRect, Texture image)
		{
			GUI.Record("Area", image.name + " " + screenRect.width + "x" + screenRect.height);
		}

		public static void EndArea()
		{
		}

		public static void BeginHorizontal()
		{
		}

		public static void EndHorizontal()
		{
		}
	}

	public class GUISkin
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string name)
		{
			if (!styles.ContainsKey(name))
				styles[name] = new GUIStyle();
			return styles[name];
		}
	}

	public class GUIStyle
	{
		public int fontSize = 30;
		public TextAnchor alignment;
		public RectOffset margin;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}

	/// <summary>
	/// Only two of the anchors that Unity defines.
	/// </summary>
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
}
