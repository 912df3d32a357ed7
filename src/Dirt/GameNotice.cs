/*
 * Base for notices not tied to an item: subclasses supply a count, and HasNotices means the count
 * is positive. GameNotices calls Init once after creating each one.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class GameNotice:MonoBehaviour
	{
		public virtual bool updateByTime
		{
			get
			{
				return false;
			}
		}

		public virtual bool HasNotices()
		{
			return GetNoticesCount()>0;
		}

		public abstract int GetNoticesCount();

		public virtual void Init(GameNotices gameNotices)
		{
		}
	}

	[DBPrefab(typeof(GameNotice))]
	public class GameNoticeInfo:DBItem
	{
		
	}
}
