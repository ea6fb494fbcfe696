// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. Nothing is drawn: every control of a pass
// is recorded with its screen rectangle and its text or texture name (the host prints the record), and a click
// that the host posts is seen once, by the first button under it in the next pass.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIControl
	{
		public string kind, text, texture;
		public Rect rect;
		public override string ToString()
		{
			return kind + " " + rect + (texture != null ? " texture " + texture : "") + (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : "");
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public Font font;
		public bool wordWrap;
		public float fixedWidth, fixedHeight;
	}

	public class GUISkin : Object
	{
		public GUIStyle verticalScrollbar = new GUIStyle { fixedWidth = 15 };
		public GUIStyle horizontalScrollbar = new GUIStyle { fixedHeight = 15 };
	}

	public class GUILayoutOption
	{
		internal float width = -1;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		internal static Vector2? pendingClick, click;
		internal static List<GUIControl> current = new List<GUIControl>();
		public static List<GUIControl> lastPass = new List<GUIControl>();

		// Each group, scroll view, area or window: where its contents start on screen and what it clips to.
		internal class Frame
		{
			public Vector2 origin;
			public Rect clip;
			public float cursor, width, height;
		}

		internal static readonly Stack<Frame> frames = new Stack<Frame>();
		static GUISkin skinInUse;
		static readonly GUISkin defaultSkin = new GUISkin { name = "default" };

		public static GUISkin skin { get { return skinInUse ?? defaultSkin; } set { skinInUse = value; } }

		internal static void Reset()
		{
			pendingClick = click = null;
			current = new List<GUIControl>();
			lastPass = new List<GUIControl>();
			frames.Clear();
			skinInUse = null;
		}

		internal static void BeginPass()
		{
			click = pendingClick;
			pendingClick = null;
			current = new List<GUIControl>();
			frames.Clear();
			frames.Push(new Frame { clip = new Rect(0, 0, Screen.width, Screen.height), width = Screen.width, height = Screen.height });
		}

		internal static void EndPass()
		{
			lastPass = current;
			click = null;
		}

		internal static Frame top { get { if (frames.Count == 0) BeginPass(); return frames.Peek(); } }

		internal static Rect Place(Rect r) { return new Rect(r.x + top.origin.x, r.y + top.origin.y, r.width, r.height); }

		internal static void Record(string kind, Rect screenRect, string text, Texture image)
		{
			current.Add(new GUIControl { kind = kind, rect = screenRect, text = text, texture = image == null ? null : image.name });
		}

		// True once, for the first button under the posted click.
		internal static bool Clicked(Rect screenRect)
		{
			if (click == null || !screenRect.Contains(click.Value) || !top.clip.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		internal static Rect Intersect(Rect a, Rect b)
		{
			float x = Mathf.Max(a.x, b.x), y = Mathf.Max(a.y, b.y);
			return new Rect(x, y, Mathf.Max(0, Mathf.Min(a.x + a.width, b.x + b.width) - x), Mathf.Max(0, Mathf.Min(a.y + a.height, b.y + b.height) - y));
		}

		internal static void Push(Rect screenRect, Vector2 scroll)
		{
			frames.Push(new Frame { origin = new Vector2(screenRect.x, screenRect.y) - scroll, clip = Intersect(top.clip, screenRect), width = screenRect.width, height = screenRect.height });
		}

		public static void Label(Rect position, string text) { Record("label", Place(position), text, null); }
		/// <summary>
		/// The style is ignored in this stub, so the label is recorded just as with the plain
		/// overload, whereas Unity draws it with the style's font, colour and alignment.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, Texture image) { Record("label", Place(position), null, image); }

		public static bool Button(Rect position, string text) { Rect r = Place(position); Record("button", r, text, null); return Clicked(r); }
		public static bool Button(Rect position, Texture image) { Rect r = Place(position); Record("button", r, null, image); return Clicked(r); }

		public static void BeginGroup(Rect position) { Push(Place(position), Vector2.zero); }
		public static void EndGroup() { frames.Pop(); }

		/// <summary>
		/// Unlike Unity, this stub draws no scrollbars, ignores viewRect and hands back
		/// scrollPosition unchanged, so the view never scrolls from user input.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Push(Place(position), scrollPosition);
			return scrollPosition;
		}

		public static void EndScrollView() { frames.Pop(); }

		/// <summary>
		/// The style is ignored here, and clientRect comes back as given, whereas Unity returns the
		/// window's rectangle after any drag.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style)
		{
			Rect r = Place(clientRect);
			Record("window", r, null, image);
			Push(r, Vector2.zero);
			func(id);
			frames.Pop();
			return clientRect;
		}
	}

	public static class GUILayout
	{
		const float lineHeight = 20;

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
		/// <summary>
		/// Both expand options ignore their argument and set no width, so they change no layout
		/// here, unlike Unity, where they let a control stretch or keep it from stretching.
		/// </summary>
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }

		// The option's width, else the current area's.
		static float Width(GUI.Frame f, GUILayoutOption[] options)
		{
			return options.Select(o => o.width).Where(w => w >= 0).DefaultIfEmpty(f.width).First();
		}

		// The next rectangle down the current area: its width, one line a line of text.
		static Rect Next(string text, GUILayoutOption[] options)
		{
			GUI.Frame f = GUI.top;
			float width = Width(f, options);
			float height = lineHeight * (text == null ? 1 : text.Split('\n').Length);
			Rect r = new Rect(f.origin.x, f.origin.y + f.cursor, width, height);
			f.cursor += height;
			return r;
		}

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("label", Next(text, options), text, null); }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Rect r = Next(text, options);
			GUI.Record("button", r, text, null);
			return GUI.Clicked(r);
		}

		public static void BeginArea(Rect screenRect) { GUI.Push(GUI.Place(screenRect), Vector2.zero); }
		public static void EndArea() { GUI.frames.Pop(); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			GUI.Frame f = GUI.top;
			GUI.Push(new Rect(f.origin.x, f.origin.y + f.cursor, Width(f, options), f.height - f.cursor), scrollPosition);
			return scrollPosition;
		}

		public static void EndScrollView() { GUI.frames.Pop(); }
	}
}
