/*
 * DB item for an analytics event prefab and the platforms it reports to.
 */
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
	[DBPrefab(typeof(AnalyticsEvent))]
	public class AnalyticsEventInfo : DBItem
	{
		/// <summary>
		/// AnalyticsManager creates an event only if at least one of these platforms has an
		/// instance.
		/// </summary>
		[NotNullField]
		[NotEmptyFiled]
		public AnalyticsPlatformInfo[] 		platforms;

	}
}
