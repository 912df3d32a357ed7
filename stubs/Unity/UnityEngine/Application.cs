// Stands in for the Unity engine (UnityEngine.Application, RuntimePlatform, SystemLanguage).
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
		Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
		Hungarian = Hugarian
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static string _persistentDataPath;
		internal static bool _quitRequested;

		// Hook for tests and the host: every Debug message.
		public static event LogCallback logMessageReceived;

		internal static void OnLog(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string version { get; internal set; } = "1.0";
		public static string identifier { get; internal set; } = "com.vellatix.dirt";
		public static string bundleIdentifier { get { return identifier; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		/// <summary>
		/// This is the same folder as persistentDataPath here; in Unity the cache path is a
		/// separate folder.
		/// </summary>
		public static string temporaryCachePath { get { return persistentDataPath; } }

		/// <summary>
		/// This is taken from the host OS and is only ever WindowsPlayer, OSXPlayer or LinuxPlayer,
		/// never an editor or mobile value as Unity would give on those.
		/// </summary>
		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
					return RuntimePlatform.WindowsPlayer;
				return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				var culture = CultureInfo.CurrentUICulture;
				while (culture.Parent != culture && !culture.Parent.Equals(CultureInfo.InvariantCulture))
					culture = culture.Parent;
				if (culture.Equals(CultureInfo.InvariantCulture))
					return SystemLanguage.English;
				if (culture.Name == "zh-Hans")
					return SystemLanguage.ChineseSimplified;
				if (culture.Name == "zh-Hant")
					return SystemLanguage.ChineseTraditional;
				return Enum.TryParse(culture.EnglishName.Split(' ')[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		// A folder of this machine: UNITY_PERSISTENT_DATA_PATH, else <local app data>/Vellatix/Dirt (or the temp folder).
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(path))
					{
						string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
						path = Path.Combine(string.IsNullOrEmpty(root) ? Path.GetTempPath() : root, "Vellatix", "Dirt");
					}
					Directory.CreateDirectory(path);
					_persistentDataPath = path;
				}
				return _persistentDataPath;
			}
			internal set { _persistentDataPath = value; }
		}

		/// <summary>
		/// This only logs the URL; Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		// Ends the host's run after the current frame.
		public static void Quit() { _quitRequested = true; }
	}
}
