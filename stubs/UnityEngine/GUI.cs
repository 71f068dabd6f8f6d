// Stand-in for Unity's immediate mode GUI: controls are numbered in drawing order and recorded,
// and the control that a typed command names takes the tap or the text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public RectOffset padding = new RectOffset();
		public RectOffset margin = new RectOffset();
	}

	public class GUISettings
	{
		public Color cursorColor;
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalScrollbar" };
		public GUIStyle[] customStyles;
		public GUISettings settings = new GUISettings();

		public GUISkin(IEnumerable<string> customStyleNames)
		{
			customStyles = customStyleNames.Select(n => new GUIStyle { name = n }).ToArray();
		}
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, keyUp = 5, Repaint = 7, Layout = 8, Used = 12 }

	public class Event
	{
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
	}

	public class GUILayoutOption
	{
		internal float? width, height;
	}

	/// <summary>One control of a drawing pass, as the screen shows it.</summary>
	public class Control
	{
		public int Number;
		public string Kind, Text, Style;
		public Rect Rect;
		public bool InWindow;

		public override string ToString()
		{
			return string.Format("{0,3} {1}{2} \"{3}\" {4} {5}", Number, InWindow ? "W " : string.Empty, Kind, (Text ?? string.Empty).Replace("\n", "\\n"), Style, Rect);
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// This does nothing, so rotated controls are recorded unrotated. In Unity it rotates the
		/// GUI matrix around the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		class Queued { public int id; public Rect rect; public WindowFunction func; }

		public static GUISkin skin = new GUISkin(new string[0]);
		internal static readonly List<Vector2> origins = new List<Vector2>();
		static readonly List<Queued> windows = new List<Queued>();
		static string nextName;
		static bool inWindow;
		internal static string focused = string.Empty;

		internal static Vector2 Origin { get { return origins[origins.Count - 1]; } }

		/// <summary>Runs one script's OnGUI, then the windows it asked for.</summary>
		internal static void Run(Action onGUI)
		{
			Begin(new Vector2(0, 0));
			windows.Clear();
			onGUI();
			foreach (Queued w in windows.ToList())
			{
				Begin(new Vector2(w.rect.x, w.rect.y));
				inWindow = true;
				try { w.func(w.id); }
				finally { inWindow = false; }
			}
		}

		static void Begin(Vector2 origin)
		{
			origins.Clear();
			origins.Add(origin);
			GUILayout.groups.Clear();
			nextName = null;
		}

		internal static Rect Abs(Rect r) { return new Rect(Origin.x + r.x, Origin.y + r.y, r.width, r.height); }

		/// <summary>Numbers and records a control at an absolute rect; says whether the command acts on it.</summary>
		internal static bool Control(string kind, Rect abs, string text, GUIStyle style, out string controlName)
		{
			controlName = nextName;
			nextName = null;
			int number = ++Engine.counter;
			Engine.drawn.Add(new Control { Number = number, Kind = kind, Text = text, Style = style == null ? string.Empty : style.name, Rect = abs, InWindow = inWindow });
			return Event.current.type == EventType.MouseUp && Engine.actIndex == number;
		}

		static bool Clicked(string kind, Rect r, string text, GUIStyle style)
		{
			string n;
			return Control(kind, Abs(r), text, style, out n);
		}

		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked("button", position, text, style); }
		public static void Label(Rect position, string text, GUIStyle style) { Clicked("label", position, text, style); }
		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, Texture image) { Clicked("label", position, "[" + (image == null ? string.Empty : image.name) + "]", null); }
		public static void Box(Rect position, string text, GUIStyle style) { Clicked("box", position, text, style); }
		public static void DrawTexture(Rect position, Texture image) { Clicked("texture", position, image == null ? string.Empty : image.name, null); }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Clicked("toggle", position, (value ? "[x]" : "[ ]") + text, style) ? !value : value;
		}

		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Field(Abs(position), text, maxLength, style); }

		internal static string Field(Rect abs, string text, int maxLength, GUIStyle style)
		{
			string controlName;
			if (!Control("textfield", abs, text, style, out controlName)) return text;
			focused = controlName ?? string.Empty;
			if (Engine.actText == null) return text;
			string typed = Engine.actText;
			// The typed text replaces the field's whole text, cut to maxLength, instead of editing
			// it key by key as Unity does.
			return maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			windows.Add(new Queued { id = id, rect = Abs(clientRect), func = func });
			// The title text and style are ignored and the rect is returned exactly as given. The
			// window function runs after this script's OnGUI, from GUI.Run.
			return clientRect;
		}

		public static void BeginGroup(Rect position) { origins.Add(new Vector2(Origin.x + position.x, Origin.y + position.y)); }
		public static void EndGroup() { origins.RemoveAt(origins.Count - 1); }

		public static void SetNextControlName(string name) { nextName = name; }
		public static string GetNameOfFocusedControl() { return focused; }
		public static void FocusControl(string name) { focused = name ?? string.Empty; }
	}

	public static class GUILayout
	{
		internal class Group { public float x, y, width, cx, cy, extent; public bool horizontal; }

		internal static readonly List<Group> groups = new List<Group>();

		static Group Top
		{
			get
			{
				if (groups.Count == 0) Open(GUI.Origin.x, GUI.Origin.y, Screen.width, false);
				return groups[groups.Count - 1];
			}
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { height = height }; }

		static Rect Next(GUILayoutOption[] options)
		{
			Group g = Top;
			// Sizes come only from Width and Height options. Otherwise a control is 100 wide in a
			// row, the group's width in a column, and 40 high. Unity measures the content and
			// style, so layout rects here are only approximate.
			float w = options.Select(o => o.width).LastOrDefault(o => o != null) ?? (g.horizontal ? 100 : g.width);
			float h = options.Select(o => o.height).LastOrDefault(o => o != null) ?? 40;
			Rect r = new Rect(g.cx, g.cy, w, h);
			Advance(g, w, h);
			return r;
		}

		static void Advance(Group g, float w, float h)
		{
			if (g.horizontal) { g.cx += w; g.extent = Math.Max(g.extent, h); }
			else { g.cy += h; g.extent = Math.Max(g.extent, w); }
		}

		static void Open(float x, float y, float width, bool horizontal)
		{
			groups.Add(new Group { x = x, y = y, cx = x, cy = y, width = width, horizontal = horizontal });
		}

		static void Push(bool horizontal)
		{
			Group t = Top;
			Open(t.cx, t.cy, t.width, horizontal);
		}

		static void Pop()
		{
			Group g = groups[groups.Count - 1];
			groups.RemoveAt(groups.Count - 1);
			if (groups.Count > 0)
				Advance(groups[groups.Count - 1], g.horizontal ? g.cx - g.x : g.extent, g.horizontal ? g.extent : g.cy - g.y);
		}

		/// <summary>
		/// Options given to BeginHorizontal or BeginVertical are ignored, so a group's size comes
		/// only from what it holds. Unity applies them.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] options) { Push(true); }
		public static void EndHorizontal() { Pop(); }
		public static void BeginVertical(params GUILayoutOption[] options) { Push(false); }
		public static void EndVertical() { Pop(); }

		public static void Space(float pixels) { Advance(Top, pixels, pixels); }

		public static void BeginArea(Rect screenRect)
		{
			Rect r = GUI.Abs(screenRect);
			GUI.origins.Add(new Vector2(r.x, r.y));
			Open(r.x, r.y, r.width, false);
		}

		public static void EndArea()
		{
			groups.RemoveAt(groups.Count - 1);
			GUI.EndGroup();
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options)
		{
			// The scrollbar styles and the always-show flags are dropped, and no scrollbars are
			// drawn or recorded.
			return BeginScrollView(scrollPosition, options);
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			Rect r = Next(options);
			GUI.origins.Add(new Vector2(r.x - scrollPosition.x, r.y - scrollPosition.y));
			Open(GUI.Origin.x, GUI.Origin.y, r.width, false);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			groups.RemoveAt(groups.Count - 1);
			GUI.EndGroup();
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			string n;
			return GUI.Control("button", Next(options), text, style, out n);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			string n;
			GUI.Control("label", Next(options), text, style, out n);
		}

		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Field(Next(options), text, maxLength, style);
		}
	}
}
