/*
 * DB item naming an analytics platform, tied to an AnalyticsPlatform prefab.
 */
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
	[DBPrefab(typeof(AnalyticsPlatform), true)]
	public class AnalyticsPlatformInfo : DBItem
	{ }
}
