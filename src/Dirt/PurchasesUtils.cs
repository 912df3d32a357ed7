namespace Vellatix.Dirt
{
	public static class PurchasesUtils
	{
		/// <summary>
		/// The real-money product that grants item, or null.
		/// </summary>
		public static PurchaseItemEntry GetTargetPurchase(DBItem item)
		{
			var purchases = AppModules.GetInstance<GamePurchases>();
			return purchases != null ? purchases.GetTargetPurchase(item) : null;
		}
	}
}
