// Stands in for the Unity engine (UnityEngine.Gizmos, GUI, GUIStyle, FontStyle). Editor and debug drawing: nothing is drawn.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUI
	{
		/// <summary>
		/// Unity throws when GUI functions run outside OnGUI, while this stub accepts the call
		/// anywhere and ignores it.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
