namespace Vellatix.Dirt
{
	/// <summary>
	/// Converts counts between currencies through their common absolute scale.
	/// </summary>
	public static class GameBalance
	{
		/// <summary>
		/// The count's worth on the absolute scale: 10 of a currency with ratio 5 gives 50.
		/// </summary>
		public static float GetAbsoluteCount(GameCurrencyInfo currency, float count)
		{
			return count * currency.absoluteRatio;
		}

		/// <summary>
		/// How much of `to` is worth `count` of `from`: 10 of ratio 5 gives 25 of ratio 2.
		/// </summary>
		public static float Convert(float count, GameCurrencyInfo from, GameCurrencyInfo to)
		{
			return to.absoluteRatio == 0f ? 0f : GetAbsoluteCount(from, count) / to.absoluteRatio;
		}
	}
}
