namespace Vellatix.Purchase
{
	public enum PurchaseResultCode
	{
		Succeed,
		Error,
		Failed,
		/// <summary>
		/// The user cancelled; Cancel is the same value.
		/// </summary>
		Canceled,
		Cancel = Canceled,
	}
}
