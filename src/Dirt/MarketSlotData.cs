/*
 * Serializable slot content: a reward together with its probability and purchase price.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[System.Serializable]
	public class MarketSlotData : CustomRewardData
	{
		[NotNullField, DBItemMetaField]
		public float probability;

		[NotNullField, DBItemMetaField]
		public PaymentData price;
	}
}
