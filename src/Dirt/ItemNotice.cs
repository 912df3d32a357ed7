using Vellatix;
using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Counts notices for a single database item; shared by several GameNotice aggregators.
	/// </summary>
	public abstract class ItemNotice:MonoBehaviour
	{
		public virtual bool updateByTime
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Default derives from the count; override when a presence check is cheaper.
		/// </summary>
		public virtual bool HasNotices(DBItem item)
		{
			return GetNoticesCount(item)>0;
		}

		public virtual int GetNoticesCount(DBItem item)
		{
			return GetNoticesCount((object)item);
		}

		/// <summary>
		/// For notices on items that are not DB items (their type is GetItemType()).
		/// </summary>
		public virtual int GetNoticesCount(object item)
		{
			return 0;
		}

		public virtual System.Type GetItemType()
		{
			return typeof(DBItem);
		}
	}

	[DBPrefab(typeof(ItemNotice))]
	public class ItemNoticeInfo:DBItem
	{
		
	}
}
