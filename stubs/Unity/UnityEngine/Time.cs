// Stands in for the Unity engine (UnityEngine.Time): a real clock, advanced by the player loop (Engine.Frame).
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch _clock = Stopwatch.StartNew();
		// Added to the real clock by EngineHost.Frame(seconds), so tests can pass time without waiting.
		internal static double _offset;
		internal static double _startRealtime;
		internal static double _time, _unscaledTime, _fixedTime, _fixedUnscaledTime;
		internal static float _deltaTime, _unscaledDeltaTime;
		internal static bool _inFixedTimeStep;
		internal static int _frameCount;
		static float _timeScale = 1f;

		internal static double realNow { get { return _clock.Elapsed.TotalSeconds + _offset; } }

		public static float time { get { return (float)(_inFixedTimeStep ? _fixedTime : _time); } }
		public static float deltaTime { get { return _inFixedTimeStep ? fixedDeltaTime : _deltaTime; } }
		public static float unscaledTime { get { return (float)_unscaledTime; } }
		public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }
		public static float fixedTime { get { return (float)_fixedTime; } }
		public static float fixedUnscaledTime { get { return (float)_fixedUnscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		/// <summary>
		/// Unity smooths this value over recent frames; this stub returns the last frame's delta
		/// unchanged.
		/// </summary>
		public static float smoothDeltaTime { get { return _deltaTime; } }
		public static float timeSinceLevelLoad { get { return (float)_time - SceneManagement.SceneManager._levelLoadTime; } }
		public static bool inFixedTimeStep { get { return _inFixedTimeStep; } }
		public static int frameCount { get { return _frameCount; } }
		public static float realtimeSinceStartup { get { return (float)(realNow - _startRealtime); } }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			_startRealtime = realNow;
			_time = _unscaledTime = _fixedTime = _fixedUnscaledTime = 0;
			_deltaTime = _unscaledDeltaTime = 0f;
			_inFixedTimeStep = false;
			_frameCount = 0;
			_timeScale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
		}
	}
}
