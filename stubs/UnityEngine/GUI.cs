// Engine stand-in: the immediate mode GUI, only what the game's scripts call, behaving plainly.
// Nothing is drawn; a button answers true when the current mouse-up event lies in its rectangle.

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class GUIStyle
	{
		/// <summary>
		/// Eight pixels a character, one line of twenty pixels.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			return new Vector2(content.text.Length * 8, 20);
		}
	}

	public class GUISkin : Object
	{
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Matrix4x4 matrix;

		public static bool Button(Rect position, string text)
		{
			Event e = Event.current;
			return e != null && e.type == EventType.MouseUp && position.Contains(e.mousePosition);
		}

		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			return Button(position, text);
		}

		public static string TextArea(Rect position, string text)
		{
			return text;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			func(id);
			return clientRect;
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Label(string text) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
		public static bool Button(string text, GUIStyle style) { return false; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
