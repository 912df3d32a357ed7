namespace Vellatix.Solo
{
	/// <summary>
	/// Silences the music for a while (an ad) without touching the Music setting.
	/// </summary>
	public static class MusicUtils
	{
		public static void MuteMusic()
		{
			Music.paused = true;
		}

		public static void UnmuteMusic()
		{
			Music.paused = false;
		}
	}
}
