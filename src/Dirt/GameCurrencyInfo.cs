namespace Vellatix.Dirt
{
	/// <summary>
	/// A game currency. absoluteRatio puts all currencies on one scale (GameBalance converts
	/// through it); a currency with a convertResource can be bought with that other currency.
	/// </summary>
	[DBText("Title")]
	public class GameCurrencyInfo : ScoreCounterInfo
	{
		[DBItemMetaField]
		public float absoluteRatio = 1f;

		[DBItemMetaField]
		public GameCurrencyInfo convertResource;

		public ItemColorInfo itemColorInfo;
	}
}
