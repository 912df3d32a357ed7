namespace Vellatix.Dirt
{
	/// <summary>
	/// A pack of currency sold in the shop, for real money or for another currency.
	/// </summary>
	[DBText("Title")]
	public class PurchaseScoresInfo : DBItem
	{
		[NotNullField, DBItemMetaField]
		public PurchaseScoreData mainReward;
	}
}
