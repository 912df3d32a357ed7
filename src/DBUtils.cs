using UnityEngine;
using Vellatix.Admin;
using Vellatix.Loading;

namespace Vellatix
{
	/// <summary>
	/// Loads the assets that DB items keep under keys (see DBResourceAttribute). The asset of an
	/// item under a key is the Resources asset "DBResources/&lt;item name&gt;/&lt;key&gt;"; the
	/// prefab is the one under "Prefab". A loaded prefab is bound to its item by a DBResource
	/// component on its root, which GetDBItem finds again on the prefab's instances.
	/// </summary>
	public static class DBUtils
	{
		public const string resourcesFolder = "DBResources";

		public static string GetResourcePath(DBItem item, string key)
		{
			return resourcesFolder + "/" + item.name + "/" + key;
		}

		/// <summary>
		/// The asset of the item under the key, or null. For a component type it is that component
		/// on the prefab's root.
		/// </summary>
		public static T Load<T>(this DBItem item, string key) where T : Object
		{
			if (item == null)
			{
				return null;
			}
			if (typeof(T) == typeof(GameObject))
			{
				return LoadGameObject(item, key) as T;
			}
			if (typeof(Component).IsAssignableFrom(typeof(T)))
			{
				var prefab = LoadGameObject(item, key);
				return prefab == null ? null : prefab.GetComponent(typeof(T)) as T;
			}
			return Resources.Load<T>(GetResourcePath(item, key));
		}

		/// <summary>
		/// The first component of type T in the prefab under the key, its root included.
		/// </summary>
		public static T LoadComponent<T>(this DBItem item, string key) where T : Component
		{
			var prefab = item == null ? null : LoadGameObject(item, key);
			return prefab == null ? null : prefab.GetComponentInChildren<T>(true);
		}

		public static T LoadPrefab<T>(this DBItem item) where T : Object
		{
			return Load<T>(item, DBPrefabAttribute.prefabKey);
		}

		public static GameObject LoadPrefab(this DBItem item)
		{
			return LoadPrefab<GameObject>(item);
		}

		/// <summary>
		/// A copy of the item's prefab under parent; null (with an error) when the item has none.
		/// </summary>
		public static T InstantiatePrefab<T>(this DBItem item, Transform parent) where T : Component
		{
			var prefab = LoadPrefab<T>(item);
			if (prefab == null)
			{
				Debug.LogErrorFormat("No prefab {0} in {1}", typeof(T).Name, item);
				return null;
			}
			return Object.Instantiate(prefab, parent);
		}

		/// <summary>
		/// A copy of the item's prefab (or its asset under key) under parent; null (with an error) when there is none.
		/// </summary>
		public static GameObject InstantiatePrefab(this DBItem item, Transform parent, string key = DBPrefabAttribute.prefabKey)
		{
			var prefab = Load<GameObject>(item, key);
			if (prefab == null)
			{
				Debug.LogErrorFormat("No {0} in {1}", key, item);
				return null;
			}
			return Object.Instantiate(prefab, parent);
		}

		/// <summary>
		/// A load request of the item's asset under the key (see DBLoader).
		/// </summary>
		public static AssetLoadRequest<T> LoadRequest<T>(this DBItem item, string key, bool immediate = false) where T : Object
		{
			return DBLoader.instance.LoadRequest<T>(GetResourcePath(item, key), immediate);
		}

		private static GameObject LoadGameObject(DBItem item, string key)
		{
			var prefab = Resources.Load<GameObject>(GetResourcePath(item, key));
			if (prefab != null)
			{
				DBResource.Bind(prefab, item, key);
			}
			return prefab;
		}

		/// <summary>
		/// The item bound to the component: the first DBResource on its object or a parent whose
		/// item is a T.
		/// </summary>
		public static T GetDBItem<T>(this Component component) where T : DBItem
		{
			for (var t = component == null ? null : component.transform; t != null; t = t.parent)
			{
				var resource = t.GetComponent<DBResource>();
				if (resource != null && resource.item is T)
				{
					return (T) resource.item;
				}
			}
			return null;
		}

		public static DBItem GetDBItem(this Component component)
		{
			return GetDBItem<DBItem>(component);
		}

		public static T GetDBItem<T>(this GameObject gameObject) where T : DBItem
		{
			return gameObject == null ? null : GetDBItem<T>(gameObject.transform);
		}

		/// <summary>
		/// The item's text under "Title" in the current language.
		/// </summary>
		public static string GetTitle(this DBItem item)
		{
			return DBText.GetText(item, "Title");
		}
	}
}
