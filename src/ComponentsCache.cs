using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A reusable list of components gathered from several objects.
	/// </summary>
	public class ComponentsCache<T> where T : Component
	{
		readonly List<T> _components = new List<T>();
		readonly List<T> _buffer = new List<T>();

		public int Count
		{
			get { return _components.Count; }
		}

		public T this[int index]
		{
			get { return _components[index]; }
		}

		public void Clear()
		{
			_components.Clear();
		}

		/// <summary>
		/// Adds the components of root and its children.
		/// </summary>
		public void GetMoreComponentsInChildren(Component root, bool includeInactive)
		{
			_buffer.Clear();
			root.GetComponentsInChildren(includeInactive, _buffer);
			_components.AddRange(_buffer);
		}
	}
}
