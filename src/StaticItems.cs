using System.Collections.Generic;

namespace Vellatix
{
	/// <summary>
	/// The live objects of a type, which add and remove themselves (StaticItemsUtils).
	/// </summary>
	public static class StaticItems<T>
	{
		public static readonly List<T> items = new List<T>();
	}
}
