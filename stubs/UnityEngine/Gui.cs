// A stand-in for the Unity engine, written from the game's calls: immediate-mode GUI that records
// what is drawn, with clicks handed in by style name, and the GUI components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public string name;
		public float fixedWidth, fixedHeight;
		public int fontSize;
		public Vector2 contentOffset;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>A skin asset cannot be had: it hands out a new style for a name it does not hold
	/// yet; names match in any case.</summary>
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}

		public GUIStyle box { get { return GetStyle("box"); } }
		public GUIStyle window { get { return GetStyle("window"); } }
		public GUIStyle label { get { return GetStyle("label"); } }
		public GUIStyle button { get { return GetStyle("button"); } }
	}

	/// <summary>One thing the GUI showed in the last frame.</summary>
	public class GUIRecord
	{
		public string kind, style, text;
		public Rect rect;
		public override string ToString() { return kind + " " + style + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\""); }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		/// <summary>What was drawn in the last frame, for the host.</summary>
		public static readonly List<GUIRecord> drawn = new List<GUIRecord>();
		/// <summary>Style names of buttons that the host has a click waiting for.</summary>
		public static readonly List<string> clicks = new List<string>();

		internal static void Reset() { drawn.Clear(); clicks.Clear(); }

		internal static void Record(string kind, GUIStyle style, string text, Rect rect = default(Rect))
		{
			drawn.Add(new GUIRecord { kind = kind, style = style == null ? null : style.name, text = text, rect = rect });
		}

		internal static bool Clicked(GUIStyle style)
		{
			int i = clicks.FindIndex(c => string.Equals(c, style.name, StringComparison.OrdinalIgnoreCase));
			if (i >= 0) clicks.RemoveAt(i);
			return i >= 0;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Record("window", style, text, clientRect);
			func(id);
			return clientRect;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("button", style, text, position);
			return Clicked(style);
		}

		public static void Label(Rect position, string text) { Record("label", null, text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", style, text, position); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", null, image == null ? null : image.name, position); }
	}

	public class GUILayoutOption { }

	/// <summary>Layout calls only keep the calls legal; boxes and buttons are recorded.</summary>
	public static class GUILayout
	{
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Record("button", style, text);
			return GUI.Clicked(style);
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("box", style, text); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
	}

	public enum EventType { Repaint, Layout }

	public class Event
	{
		public static Event current = new Event();
		public EventType type;
	}

	public class GUIText : Behaviour
	{
		public string text;
		public int fontSize;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;

		/// <summary>Is the screen point inside pixelInset placed at the viewport position of the transform.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= x && screenPosition.x < x + pixelInset.width && screenPosition.y >= y && screenPosition.y < y + pixelInset.height;
		}
	}
}
