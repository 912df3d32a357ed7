/*
 * Item view for a resource that refills over time, exposing its cap, fill ratio and refill timing
 * from the underlying timed counter.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewGameResourceInfoTimed : GUIItemViewGameResourceInfo
	{
		public GameResourceTimed timed
		{
			get
			{
				// The cast throws if the bound counter is not a GameResourceTimed.
				return (GameResourceTimed)counter;
			}
		}

		public int min
		{
			get
			{
				return 0;
			}
		}

		public int max
		{
			get
			{
				return timed.max;
			}
		}

		public bool isFull
		{
			get
			{
				return count >= max;
			}
		}

		public float percent
		{
			get
			{
				// Clamped ratio from 0 to max; e.g. count 3 of max 5 gives 0.6, while count 7
				// gives 1 and isFull is true.
				return Mathf.InverseLerp(min, max, count);
			}
		}

		public float secondsToNext
		{
			get
			{
				return timed.secondsToNext;
			}
		}

		public float secondsPerOne
		{
			get
			{
				return timed.secondsPerOne;
			}
		}
	}
}
