using System;

namespace Vellatix
{
	/// <summary>
	/// The app's clocks: serverTimer follows the game server's time (synced at login), utcTimer the
	/// device's UTC time.
	/// </summary>
	public static class SyncTime
	{
		public static readonly SyncDateTimer serverTimer = new SyncDateTimer(GetLocalTime);
		public static readonly SyncDateTimer utcTimer = new SyncDateTimer(() => DateTime.UtcNow);

		public static DateTime GetLocalTime()
		{
			return DateTime.Now;
		}

		/// <summary>
		/// Seconds from the time to the server's now.
		/// </summary>
		public static float GetElapsedSeconds(this DateTime time)
		{
			return serverTimer.GetElapsedSeconds(time);
		}
	}
}
