using System;

namespace Vellatix
{
	/// <summary>
	/// Small general helpers: null-safe delegate calls, swapping, hash codes.
	/// </summary>
	public static class CommonUtils
	{
		public static void SafeInvoke(this Action action)
		{
			if (action != null)
			{
				action();
			}
		}

		public static void SafeInvoke<T>(this Action<T> action, T arg)
		{
			if (action != null)
			{
				action(arg);
			}
		}

		public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			if (action != null)
			{
				action(arg1, arg2);
			}
		}

		public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
		{
			if (action != null)
			{
				action(arg1, arg2, arg3);
			}
		}

		public static void Swap<T>(ref T a, ref T b)
		{
			T c = a;
			a = b;
			b = c;
		}

		public static string FormatString(this string format, params object[] args)
		{
			return string.Format(format, args);
		}

		/// <summary>
		/// Whether the text is missing, blank or shorter than the given length.
		/// </summary>
		public static bool IsNullOrWhiteSpace(this string text, int minLength)
		{
			return string.IsNullOrWhiteSpace(text) || text.Length < minLength;
		}

		public static int MergeHashcode(object a, object b)
		{
			return HashCode.Combine(a, b);
		}
	}
}
