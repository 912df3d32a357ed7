namespace Vellatix.Purchase
{
	/// <summary>
	/// The platform steps a store subclass overrides. Without one nothing is available, so these
	/// are not reached; they finish at once: no items registered, purchases and transactions
	/// failed.
	/// </summary>
	public abstract partial class Purchases
	{
		protected virtual void PlatformCheckAvailable()
		{
			PlatformCheckAvailableFinished();
		}

		protected virtual void PlatformRegisterPurchases()
		{
			OnPlatformRegisterPurchasesFinished();
		}

		protected virtual void PlatformPurchase(IPurchase item, string payload)
		{
			OnPlatformPurchaseFinished(new PurchaseResult { item = item, payload = payload, resultCode = PurchaseResultCode.Failed, error = "No store" });
		}

		protected virtual void PlatformCompleteTransaction(IPurchase item, object transcationData)
		{
			OnPlatformCompleteTransactionFinished(new PurchaseResult { item = item, resultCode = PurchaseResultCode.Failed, error = "No store" });
		}
	}
}
