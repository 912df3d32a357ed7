namespace Vellatix.Dirt
{
	/// <summary>
	/// A currency that refills by one every secondsPerOne seconds, up to max (fuel, nitro).
	/// </summary>
	[DBPrefab(typeof(GameResourceTimed))]
	public class TimedGameCurrencyInfo : GameCurrencyInfo
	{
		[DBItemMetaField]
		public int max;

		[DBItemMetaField]
		public float secondsPerOne;
	}
}
