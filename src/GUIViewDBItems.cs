/*
 * On first show, collects the database items whose runtime type converts to the type named in the
 * serialized field, sorts them by name, and exposes that list with its first and last entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix
{
	public class GUIViewDBItems : GUIView
	{
		[SerializedType(typeof(DBItem))]
		[SerializeField]
		private string _itemTypeName;

		private List<DBItem> _items;

		public List<DBItem> items { get { return _items; } }

		public DBItem firstItem { get { return LinqReplacement.FirstOrDefault<DBItem>(_items); } }
		public DBItem lastItem { get { return ArrayUtils.LastOrDefault<DBItem>(_items); } }

		protected override void OnShow()
		{
			// The list is built only once, so later shows reuse it unchanged.
			if (_items != null)
				return;

			Type itemType = ReflectionUtils.DeserializeType(_itemTypeName);
			_items = LinqReplacement.ToList<DBItem>(LinqReplacement.Where<DBItem>(DB.GetItems(), (i) => ReflectionUtils.CanConvert(i.GetType(), itemType)));
			ArrayUtils.Sort<DBItem, string>(_items, (i) => { return i.name; });
		}
	} // GUIViewDBItems
} // namespace Vellatix
