/*
 * Extensions that resolve an IGameNoticeable's noticeInfo to its GameNotice in the GameNotices
 * module. With a null noticeInfo or no module (which logs a warning) there is no notice, so
 * HasNotices gives false and GetNoticesCount gives 0.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public static class GameNoticeableUtils
	{
		public static GameNotice GetNotice(this IGameNoticeable target)
		{
			if(target.noticeInfo==null)
			{
				return null;
			}
			GameNotices noticesModule=AppModules.GetInstance<GameNotices>();
			if(noticesModule==null)
			{
				Debug.LogWarning("No notices manager");
				return null;
			}
			return noticesModule.GetGameNotice(target.noticeInfo);
		}

		public static bool HasNotices(this IGameNoticeable target)
		{
			var notice=target.GetNotice();
			return notice!=null && notice.HasNotices();
		}

		public static int GetNoticesCount(this IGameNoticeable target)
		{
			var notice=target.GetNotice();
			return notice!=null ? notice.GetNoticesCount() : 0;
		}
	}
}
