using System;

namespace Vellatix
{
	/// <summary>
	/// Enum values by name and lists of values.
	/// </summary>
	public static class EnumUtils
	{
		/// <summary>
		/// The value with the given name; an unknown name gives the default value.
		/// </summary>
		public static T EnumFromName<T>(string name, bool ignoreCase = false) where T : struct
		{
			T value;
			return Enum.TryParse(name, ignoreCase, out value) ? value : default(T);
		}

		public static T[] GetValues<T>() where T : struct
		{
			return (T[])Enum.GetValues(typeof(T));
		}
	}
}
