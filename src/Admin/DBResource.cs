using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Admin
{
	/// <summary>
	/// Sits on the root of a DB item's prefab and names the item and the key the prefab is kept
	/// under; instances of the prefab keep it, so their components find their item (GetDBItem).
	/// An object that is not an item's prefab (such as a root object of the start prefab) may carry
	/// one set in its data.
	/// </summary>
	public class DBResource : MonoBehaviour
	{
		public DBItem item;
		public string key;

		private static List<DBResource> _resources;

		/// <summary>
		/// The prefabs of all DB items, as the item classes declare them (DBPrefab, DBComponent...),
		/// loaded on first use.
		/// </summary>
		public static IEnumerable<DBResource> resources
		{
			get
			{
				if (_resources == null)
				{
					_resources = new List<DBResource>();
					foreach (var item in DB.GetItems())
					{
						var attributes = item.GetType().GetCustomAttributes(typeof(DBResourceAttribute), true);
						foreach (DBResourceAttribute attribute in attributes)
						{
							var prefab = attribute.isPrefab ? DBUtils.Load<GameObject>(item, attribute.key) : null;
							if (prefab != null)
							{
								_resources.Add(prefab.GetComponent<DBResource>());
							}
						}
					}
				}
				return _resources;
			}
		}

		internal static void Bind(GameObject prefab, DBItem item, string key)
		{
			var resource = prefab.GetComponent<DBResource>();
			if (resource == null)
			{
				resource = prefab.AddComponent<DBResource>();
			}
			resource.item = item;
			resource.key = key;
		}
	}
}
