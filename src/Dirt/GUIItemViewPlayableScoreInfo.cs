/*
 * Adds point progress to the playable base view by casting the entry to a score entry.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewPlayableScoreInfo : GUIItemViewPlayableBaseInfo
	{
		public IPlayableScoreEntry entry
		{
			get
			{
				return (IPlayableScoreEntry)base.entry;
			}
		}
		
		public int currentPoints
		{
			get
			{
				return entry.currentPoints;
			}
		}

		public int pointsToComplete
		{
			get
			{
				return entry.pointsToComplete;
			}
		}

		public float pointsProgress
		{
			get
			{
				// For example, 30 of 120 points gives 0.25; the result is clamped to 0 through 1,
				// and a target of 0 gives 0.
				return Mathf.InverseLerp(0, pointsToComplete, currentPoints);
			}
		}
	}
}
