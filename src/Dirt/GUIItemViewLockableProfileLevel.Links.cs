using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public partial class GUIItemViewLockableProfileLevel
	{
		/// <summary>
		/// Yields the first uncompleted level of each bike slot; fully completed slots yield
		/// nothing.
		/// </summary>
		public static IEnumerable<BikePointLevelInfo> GetBikePointLinks()
		{
			foreach (var slotInfo in DB.GetItems<BikePointSlotInfo>())
			{
				var levelInfo = LinqReplacement.FirstOrDefault(slotInfo.levels, CompletableUtils.IsUncompleted);
				if (levelInfo == null)
					continue;
				yield return levelInfo;
			}
		}
	}
}
