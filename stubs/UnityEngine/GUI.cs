// Stand-in for Unity's engine (not Unity's code): immediate-mode GUI drawn as text, one control a line;
// a typed click presses a control, typed text fills a text field.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, MiddleLeft, MiddleCenter }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.white;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState ();
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle ();
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin ();
		public static List<string> screen = new List<string> ();
		static List<string> drawing = new List<string> ();
		static Stack<Vector2> groups = new Stack<Vector2> ();
		internal static string clickText, typed;
		internal static Vector2? clickAt;
		static Rect? focus;
		static List<Rect> fields = new List<Rect> (), drawnFields = new List<Rect> ();

		internal static void Begin ()
		{
			drawing.Clear ();
			groups.Clear ();
			enabled = true;
			if (focus != null && !fields.Contains (focus.Value))
				focus = null;
			drawnFields.Clear ();
		}

		internal static void End ()
		{
			screen = new List<string> (drawing);
			fields = new List<Rect> (drawnFields);
		}

		static Rect Screen (Rect r)
		{
			foreach (Vector2 g in groups) {
				r.x += g.x;
				r.y += g.y;
			}
			return r;
		}

		static string Show (string text, Texture image) { return image != null ? "<" + image.name + ">" : "\"" + text + "\""; }

		static void Draw (string kind, string text, Rect r, string value)
		{
			drawing.Add (kind + " " + text + " " + Screen (r) + (value != null ? " " + value : "") + (enabled ? "" : " disabled"));
		}

		// true when the pending click is for this control; the click is used up
		static bool Pressed (string text, Rect r)
		{
			if (!enabled)
				return false;
			if (clickText != null && clickText == text.Trim ('"')) {
				clickText = null;
				return true;
			}
			if (clickAt != null && Screen (r).Contains (clickAt.Value)) {
				clickAt = null;
				return true;
			}
			return false;
		}

		public static void BeginGroup (Rect position) { groups.Push (new Vector2 (position.x, position.y)); }
		public static void EndGroup () { groups.Pop (); }

		public static void Box (Rect position, string text) { Box (position, text, null); }
		public static void Box (Rect position, string text, GUIStyle style)
		{
			Draw ("box", Show (text, text == null && style != null ? style.normal.background : null), position, null);
		}

		public static void Label (Rect position, string text) { Draw ("label", Show (text, null), position, null); }
		public static void Label (Rect position, string text, GUIStyle style) { Label (position, text); }
		public static void Label (Rect position, Texture image) { Draw ("label", Show (null, image), position, null); }

		public static bool Button (Rect position, string text) { return Button (position, text, null); }
		public static bool Button (Rect position, string text, GUIStyle style) { return Button ("button", Show (text, null), position); }
		public static bool Button (Rect position, Texture image) { return Button ("button", Show (null, image), position); }

		static bool Button (string kind, string text, Rect position)
		{
			Draw (kind, text, position, null);
			return Pressed (text, position);
		}

		public static bool Toggle (Rect position, bool value, string text)
		{
			Draw ("toggle", Show (text, null), position, value ? "on" : "off");
			return Pressed (text, position) ? !value : value;
		}

		public static string TextField (Rect position, string text) { return TextField (position, text, int.MaxValue); }
		public static string TextField (Rect position, string text, int maxLength)
		{
			Rect r = Screen (position);
			drawnFields.Add (r);
			if (enabled && clickAt != null && r.Contains (clickAt.Value)) {
				clickAt = null;
				focus = r;
			}
			if (enabled && typed != null && (focus == null || focus.Equals (r))) {
				text = typed;
				typed = null;
			}
			if (text != null && text.Length > maxLength)
				text = text.Substring (0, maxLength);
			Draw ("textfield", Show (text, null), position, null);
			return text;
		}

		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue)
		{
			Rect r = Screen (position);
			if (enabled && clickAt != null && r.Contains (clickAt.Value)) {
				value = leftValue + (clickAt.Value.x - r.x) / r.width * (rightValue - leftValue);
				clickAt = null;
			}
			Draw ("slider", "", position, value.ToString ("0.##", System.Globalization.CultureInfo.InvariantCulture));
			return value;
		}
	}
}
