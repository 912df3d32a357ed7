using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Pool
{
	/// <summary>
	/// A pool of prefab copies: PoolClone takes a recycled copy of the prefab or makes one,
	/// Recycle deactivates a pooled copy and keeps it for the next PoolClone.
	/// </summary>
	public static class PoolUtils
	{
		private static readonly Dictionary<GameObject, GameObject> _prefabs = new Dictionary<GameObject, GameObject>();
		private static readonly Dictionary<GameObject, Stack<GameObject>> _free = new Dictionary<GameObject, Stack<GameObject>>();

		public static GameObject PoolClone(GameObject prefab)
		{
			Stack<GameObject> free = _free.GetOrAddValue(prefab, p => new Stack<GameObject>());
			while (free.Count > 0)
			{
				GameObject instance = free.Pop();
				if (instance != null)
				{
					instance.SetActive(true);
					return instance;
				}
			}
			GameObject copy = Object.Instantiate(prefab);
			_prefabs[copy] = prefab;
			return copy;
		}

		/// <summary>
		/// Returns a pooled copy to the pool; false for an object the pool did not make.
		/// </summary>
		public static bool Recycle(this Transform transform)
		{
			GameObject prefab;
			if (!_prefabs.TryGetValue(transform.gameObject, out prefab))
			{
				return false;
			}
			transform.gameObject.SetActive(false);
			transform.SetParent(null, false);
			_free.GetOrAddValue(prefab, p => new Stack<GameObject>()).Push(transform.gameObject);
			return true;
		}
	}
}
