using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// One live copy of a DB item's prefab, made on first use and kept across scenes, for prefabs
	/// that run code themselves (coroutines) without belonging to a scene.
	/// </summary>
	public static class DBPrefabs
	{
		private static readonly Dictionary<DBItem, Component> _instances = new Dictionary<DBItem, Component>();

		public static T Get<T>(DBItem item) where T : Component
		{
			Component instance;
			// A destroyed copy compares equal to null and is made again.
			if (!_instances.TryGetValue(item, out instance) || instance == null)
			{
				instance = DBUtils.InstantiatePrefab<T>(item, null);
				if (instance != null)
				{
					Object.DontDestroyOnLoad(instance.gameObject);
				}
				_instances[item] = instance;
			}
			return instance as T;
		}
	}
}
