using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Text
{
	/// <summary>
	/// Sequences printed for logs.
	/// </summary>
	public static class PrintUtils
	{
		/// <summary>
		/// The items joined by ", ", each printed by the given function or by ToString.
		/// </summary>
		public static string PrintAll<T>(this IEnumerable<T> items, Func<T, string> print = null)
		{
			return items == null ? "null" : "[" + string.Join(", ", items.Select(i => print != null ? print(i) : Convert.ToString(i))) + "]";
		}
	}
}
