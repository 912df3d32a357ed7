/*
 * Item view for a level bonus counter that shows its current count.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewLevelBonusCounterInfo : GUIDBItemView
	{
		public LevelBonusCounterInfo info
		{
			get
			{
				return GetItem<LevelBonusCounterInfo>();
			}
		}

		public int currentValue
		{
			get
			{
				// Read anew on every access, so the count is always the current one.
				return GameCountersUtils.GetCount(info);
			}
		}
	}
}
