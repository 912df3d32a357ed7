/*
 * Milestone of a regular event: a points threshold with a price and a reward, decoded from JSON.
 * Decode does not set parent.
 */
using Vellatix.Json;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public class RegularEventMilestone : IJsonDecoding
	{
		public RegularEventItem parent;
		public int index;
		public int points;
		public PaymentData price;
		public CustomRewardData reward;

		void IJsonDecoding.Decode(IDictionary<string, object> jsonObject)
		{
			this.index = jsonObject.GetInt32("index");
			this.points = jsonObject.GetInt32("points");
			this.price = jsonObject.GetDecoding<PaymentData>("price");
			this.reward = jsonObject.GetDecoding<CustomRewardData>("reward");
		}
	}
}
