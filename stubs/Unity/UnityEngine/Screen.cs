// Stands in for the Unity engine (UnityEngine.Screen, SleepTimeout, SystemInfo): a fixed 1280x720 screen on a plain desktop machine.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = -2;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static bool supportsAccelerometer { get { return false; } }
	}
}
