using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Collections
{
	/// <summary>
	/// A read-only list of items selected from a collection (see ArrayUtils.ToSelectionCollection).
	/// </summary>
	public class SelectionCollection<T> : ReadOnlyCollection<T>
	{
		public SelectionCollection(IEnumerable<T> items) : base(new List<T>(items))
		{
		}
	}
}
