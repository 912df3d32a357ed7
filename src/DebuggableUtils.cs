/*
 * Every message gets the object's runtime class name as a bracketed prefix and goes to Unity's
 * Debug, with the object as context when it is a UnityEngine.Object.
 */
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Logging for objects with debug settings: messages are written only while the object's
	/// debugSettings.log is on; warnings and errors always.
	/// </summary>
	public static class DebuggableUtils
	{
		/// <summary>
		/// A null debugSettings counts as off, so Log and LogFormat stay silent.
		/// </summary>
		private static bool CanLog(IDebuggable debuggable)
		{
			return debuggable.debugSettings != null && debuggable.debugSettings.log;
		}

		private static string Format(IDebuggable debuggable, string message, object[] args)
		{
			// Only non-empty args go through string.Format, so braces in a bare message are kept;
			// for a class named Rider, Log("hit {0}", 3) writes "[Rider] hit 3".
			return "[" + debuggable.GetType().Name + "] " + (args != null && args.Length > 0 ? string.Format(message, args) : message);
		}

		public static void Log(this IDebuggable debuggable, string message, params object[] args)
		{
			if (CanLog(debuggable))
			{
				Debug.Log(Format(debuggable, message, args), debuggable as Object);
			}
		}

		public static void LogFormat(this IDebuggable debuggable, string format, params object[] args)
		{
			Log(debuggable, format, args);
		}

		public static void LogFormat(this IDebuggable debuggable, Object context, string format, params object[] args)
		{
			if (CanLog(debuggable))
			{
				Debug.Log(Format(debuggable, format, args), context);
			}
		}

		public static void LogWarning(this IDebuggable debuggable, string message, params object[] args)
		{
			Debug.LogWarning(Format(debuggable, message, args), debuggable as Object);
		}

		public static void LogWarningFormat(this IDebuggable debuggable, string format, params object[] args)
		{
			LogWarning(debuggable, format, args);
		}

		public static void LogWarningFormat(this IDebuggable debuggable, Object context, string format, params object[] args)
		{
			Debug.LogWarning(Format(debuggable, format, args), context);
		}

		public static void LogError(this IDebuggable debuggable, string message, Object context = null)
		{
			// The message is never formatted here; context falls back to the object when it is a
			// UnityEngine.Object, else null.
			Debug.LogError(Format(debuggable, message, null), context ?? debuggable as Object);
		}
	}
}
