namespace Vellatix.Purchase
{
	/// <summary>
	/// A store product: key is the store's product id, price the price the store reported.
	/// </summary>
	public interface IPurchase
	{
		string key { get; }
		bool isConsumable { get; }
		float price { get; }
	}
}
