// Stand-in for the Unity engine: immediate-mode GUI (draws nothing; buttons answer the host's mouse and clicks).
namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter = 4 }

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public sealed class GUIStyle
	{
		public Font font { get; set; }
		public GUIStyleState normal { get; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public int fontSize { get; set; }
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle label { get; } = new GUIStyle();
	}

	public sealed class GUILayoutOption { }

	public enum EventType { Repaint = 7 }

	public sealed class Event
	{
		public static Event current { get; } = new Event();

		/// <summary>The host calls OnGUI once a frame, as the engine's repaint.</summary>
		public EventType type { get { return EventType.Repaint; } }

		/// <summary>The mouse in GUI space: y runs down from the top of the screen.</summary>
		public Vector2 mousePosition { get { return new Vector2(Host.mouse.x, Screen.height - Host.mouse.y); } }
	}

	public class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; } = new GUISkin();
		public static int depth { get; set; }

		public static bool RepeatButton(Rect position, string text) { return Host.mouseHeld && position.Contains(Event.current.mousePosition); }

		public static void DrawTexture(Rect position, Texture image) { }

		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return Host.guiClick == text; }

		public static void BeginVertical(params GUILayoutOption[] options) { }

		public static void EndVertical() { }
	}
}
