using System;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Counter of a timed currency: the server stores the count and when it was last changed, and
	/// the count grows from there by one every secondsPerOne seconds until max.
	/// </summary>
	public class GameResourceTimed : GameCounter
	{
		int _count;
		DateTime _updatedAt;

		public new TimedGameCurrencyInfo info
		{
			get { return (TimedGameCurrencyInfo)base.info; }
		}

		public int max
		{
			get { return info.max; }
		}

		public float secondsPerOne
		{
			get { return info.secondsPerOne; }
		}

		public override int count
		{
			get { return GameUtils.GetTimedCount(_count, _updatedAt, secondsPerOne, max); }
		}

		public float secondsToNext
		{
			get { return GameUtils.SecontsToNext(_count, _updatedAt, secondsPerOne, max); }
		}

		/// <summary>
		/// Seconds until the count is full again; 0 when it is full.
		/// </summary>
		public float secondsToRestore
		{
			get
			{
				var missing = max - count;
				return missing <= 0 ? 0f : secondsToNext + (missing - 1) * secondsPerOne;
			}
		}

		protected override void Refresh(bool reset, ServerProfileData data)
		{
			_count = data.GetInt32(GetItemKey("count"), max);
			_updatedAt = data.GetDateTime(GetItemKey("updatedAt"));
		}
	}
}
