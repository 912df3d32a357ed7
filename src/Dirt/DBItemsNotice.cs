/*
 * Combines one ItemNotice over every DB item of a configured type. Init resolves the serialized
 * type name, keeps each DB item whose runtime type CanConvert to it, and fetches the ItemNotice.
 * The notice then reports the sum of the per-item counts, or whether any item has a notice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class DBItemsNotice:GameNotice
	{
		[SerializedType(typeof(DBItem))]
		[SerializeField]
		string _itemTypeName;
		[SerializeField]
		ItemNoticeInfo _itemNoticeInfo;

		ItemNotice _notice;

		List<DBItem> _items=new List<DBItem>();

		public override bool updateByTime
		{
			get
			{
				return _notice!=null && _notice.updateByTime;
			}
		}

		public override void Init(GameNotices gameNotices)
		{
			Type itemType=ReflectionUtils.LoadType(_itemTypeName);
			_items.SetItems(DB.GetItems().Where(i=>i.GetType().CanConvert(itemType)));
			_notice=gameNotices.GetItemNotice(_itemNoticeInfo);
		}

		public override bool HasNotices()
		{
			return _items.Any(_notice.HasNotices);
		}

		public override int GetNoticesCount()
		{
			return _items.Sum(i=>_notice.GetNoticesCount(i));
		}
	}
}
