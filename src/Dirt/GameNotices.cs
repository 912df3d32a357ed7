/*
 * Instantiates one notice for each ItemNoticeInfo and each GameNoticeInfo in the DB as children of
 * this object, then looks them up by their info.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GameNotices:MonoBehaviour
	{
		Dictionary<ItemNoticeInfo,ItemNotice> _itemNotices=new Dictionary<ItemNoticeInfo, ItemNotice>();
		Dictionary<GameNoticeInfo,GameNotice> _gameNotices=new Dictionary<GameNoticeInfo,GameNotice>();

		void Awake()
		{
			foreach(var info in DB.GetItems<ItemNoticeInfo>())
			{
				var notice=DBUtils.LoadPrefab<ItemNotice>(info).Clone();
				notice.transform.ResetPRS(transform);
				_itemNotices.Add(info,notice);
			}

			// Item notices are built first because GameNotice.Init may fetch them, as
			// DBItemsNotice does through GetItemNotice.
			foreach(var info in DB.GetItems<GameNoticeInfo>())
			{
				var notice=DBUtils.LoadPrefab<GameNotice>(info).Clone();
				notice.transform.ResetPRS(transform);
				notice.Init(this);
				_gameNotices.Add(info,notice);
			}
		}

		public ItemNotice GetItemNotice(ItemNoticeInfo item)
		{
			return _itemNotices.GetValue(item);
		}

		public GameNotice GetGameNotice(GameNoticeInfo item)
		{
			return _gameNotices.GetValue(item);
		}
	}
}
