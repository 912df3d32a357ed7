using System;

namespace Vellatix
{
	/// <summary>
	/// A clock kept in step with another one (the server's): Sync stores the offset from the local
	/// clock, and now is the local time plus that offset.
	/// </summary>
	public class SyncDateTimer
	{
		private readonly Func<DateTime> _localTime;
		private TimeSpan _offset;

		public SyncDateTimer(Func<DateTime> localTime)
		{
			_localTime = localTime;
		}

		public DateTime now
		{
			get { return _localTime() + _offset; }
		}

		/// <summary>
		/// now in seconds from DateTime's zero.
		/// </summary>
		public double timer
		{
			get { return now.Ticks / (double) TimeSpan.TicksPerSecond; }
		}

		public void Sync(DateTime time)
		{
			_offset = time - _localTime();
		}

		public float GetElapsedSeconds(DateTime since)
		{
			return (float) (now - since).TotalSeconds;
		}

		public float GetLeftSeconds(DateTime until)
		{
			return (float) (until - now).TotalSeconds;
		}
	}
}
