// Stands in for the Unity engine (UnityEngine.Input, KeyCode). No input device: nothing is pressed.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
		Mouse3 = 326
	}

	public static class Input
	{
		public static bool anyKeyDown { get { return false; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}
}
