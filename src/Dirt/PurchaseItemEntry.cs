using System;
using Vellatix.Purchase;

namespace Vellatix.Dirt
{
	/// <summary>
	/// One real-money store product (id) and the DB item it grants (rewardTarget). inited, price
	/// and priceTitle are set once the store has registered the product.
	/// </summary>
	[Serializable]
	public class PurchaseItemEntry : IPurchase
	{
		public string id;
		public DBItem rewardTarget;
		public bool consumable = true;
		/// <summary>
		/// Special offers may apply to this product.
		/// </summary>
		public bool soAvailable;

		[NonSerialized]
		public bool inited;
		[NonSerialized]
		public float price;
		[NonSerialized]
		public string priceTitle = "---";

		string IPurchase.key { get { return id; } }
		bool IPurchase.isConsumable { get { return consumable; } }
		float IPurchase.price { get { return price; } }

		public override string ToString()
		{
			return id;
		}
	}
}
