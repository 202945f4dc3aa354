// A stand-in for the Unity engine, not Unity itself: the immediate-mode GUI that the scripts in src/ call.
// The repaint pass records what it draws (Host.draws); the mouse passes answer the buttons and the grid.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, Repaint, Used }

	public enum FocusType { Passive }

	public class Event
	{
		public static Event current;
		public EventType type;

		// In GUI pixels, origin top-left, relative to the open group.
		public Vector2 mousePosition => new Vector2(Host.cursor.x - GUI.offset.x, Host.cursor.y - GUI.offset.y);

		public EventType GetTypeForControl(int controlID) => type;
	}

	public static class GUIUtility
	{
		internal static int lastID;
		public static int hotControl;

		public static int GetControlID(int hint, FocusType focus) => ++lastID;
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) => this.text = text;
	}

	public class GUIStyle
	{
		public string name;

		public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };

		// A line of text is 30 pixels high.
		public float CalcHeight(GUIContent content, float width) => 30 * content.text.Split('\n').Length;
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
	}

	// One thing that the last repaint drew: its kind, its text or texture, its rect on the screen.
	public struct Draw
	{
		public string kind, text;
		public Rect rect;

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" at {2:0.#},{3:0.#} size {4:0.#}x{5:0.#}",
			kind, text, rect.x, rect.y, rect.width, rect.height);
	}

	public static class GUI
	{
		internal static Vector2 offset;
		// Set when a click answers a button or the grid.
		public static bool changed;
		internal static readonly Stack<Vector2> groups = new Stack<Vector2>();

		static void Record(string kind, string text, Rect rect)
		{
			if (Event.current.type == EventType.Repaint)
				Host.draws.Add(new Draw { kind = kind, text = text, rect = new Rect(rect.x + offset.x, rect.y + offset.y, rect.width, rect.height) });
		}

		// True on the mouse-up inside the rect, which then uses the event.
		static bool Clicked(Rect rect)
		{
			if (Event.current.type != EventType.MouseUp || !rect.Contains(Event.current.mousePosition)) return false;
			Event.current.type = EventType.Used;
			changed = true;
			return true;
		}

		public static void DrawTexture(Rect position, Texture image) => Record("texture", image?.name, position);

		public static void Label(Rect position, string text, GUIStyle style) => Record("label", text, position);

		public static void Label(Rect position, GUIContent content, GUIStyle style) => Label(position, content.text, style);

		public static void Box(Rect position, string text, GUIStyle style) => Record("box", text, position);

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("button", text, position);
			return Clicked(position);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style) => Button(position, image?.name, style);

		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			int rows = (contents.Length + xCount - 1) / xCount;
			float width = position.width / xCount, height = position.height / rows;
			for (int i = 0; i < contents.Length; i++)
			{
				var cell = new Rect(position.x + i % xCount * width, position.y + i / xCount * height, width, height);
				Record(i == selected ? "selected" : "entry", contents[i].text, cell);
				if (Clicked(cell)) selected = i;
			}
			return selected;
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() => offset = groups.Pop();
	}
}
