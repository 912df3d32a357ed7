using System;

namespace Vellatix.Dirt
{
	public static class GameDBUtils
	{
		/// <summary>
		/// The asset an item refers to through its ObjectRefInfo stored under the key; null when
		/// the item has no such reference.
		/// </summary>
		public static T LoadFromReference<T>(DBItem item, string key) where T : UnityEngine.Object
		{
			var reference = DBUtils.Load<ObjectRefInfo>(item, key);
			return reference == null ? null : ObjectReferenceableUtils.GetTarget<T>(reference);
		}

		/// <summary>
		/// The first DB item of the type that matches, or null.
		/// </summary>
		public static T FindItem<T>(Func<T, bool> predicate) where T : DBItem
		{
			foreach (var item in DB.GetItems<T>())
			{
				if (predicate(item))
					return item;
			}
			return null;
		}
	}
}
