/*
 * Tracks how often one tutorial action was used against its limit; changed compares the current
 * count with the last count read from the server.
 */
namespace Vellatix.Dirt
{
	using Vellatix.Json;
	using Vellatix.Server;
	using UnityEngine;

	public class TutorialActionEntry : DBItemEntry<TutorialActionInfo>
	{
		public int currentUsageCount;
		public int syncedUsageCount;

		public TutorialActionEntry(TutorialActionInfo info) : base(info)
		{
		}

		public bool changed { get { return currentUsageCount != syncedUsageCount; } }

		public bool canUse { get { return currentUsageCount < info.maxUsageCount; } }

		/// <summary>
		/// Current count is overwritten only on reset; for local actions it becomes the larger of
		/// synced and settings counts, e.g. synced 1, settings 2 gives 2.
		/// </summary>
		public void Reload(bool reset, ServerProfileData data)
		{
			syncedUsageCount = data.GetInt32(GetItemKey("count"), 0);
			if (reset)
			{
				currentUsageCount = syncedUsageCount;
			}

			if (info.local)
			{
				currentUsageCount = Mathf.Max(syncedUsageCount, info.settings.GetInt32("count", 0));
			}
		}

		public void SaveLocal()
		{
			info.settings.Set("count", currentUsageCount);
			DBSettingsUtils.UpdateSettings(info, true);
		}
	}
}
