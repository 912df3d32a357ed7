using System;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Currency of a pack, with a counter whose value is the bonus percent added to it.
	/// </summary>
	[Serializable]
	public class PurchaseScoreData : CurrencyRewardData
	{
		[DBItemMetaField]
		public GameCounterInfo bonusCounterInfo;
	}
}
