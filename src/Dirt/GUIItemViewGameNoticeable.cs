/*
 * Exposes whether the bound noticeable item has notice info, and the notice presence and count
 * computed by GameNoticeableUtils.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewGameNoticeable : GUIItemView
	{
		public IGameNoticeable noticieable
		{
			get
			{
				return GetItem<IGameNoticeable>();
			}
		}

		public bool hasNoticeInfo
		{
			get
			{
				return noticieable.noticeInfo != null;
			}
		}

		public bool hasNotices
		{
			get
			{
				return GameNoticeableUtils.HasNotices(noticieable);
			}
		}

		public int noticesCount
		{
			get
			{
				return GameNoticeableUtils.GetNoticesCount(noticieable);
			}
		}
	}
}
