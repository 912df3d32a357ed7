/*
 * A reward offered by the server, decoded from JSON with its id, type, text and reward items.
 * Claiming the reward removes it from the list by id.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class ServerRewardData : IJsonDecoding
	{
		public string id;
		public string type;
		public CustomRewardData[] rewards;
		public string text;

		public void Decode(IDictionary<string, object> jsonObject)
		{
			id = jsonObject.GetString("id");
			type = jsonObject.GetString("type");
			rewards = jsonObject.GetDecodings<CustomRewardData>("rewards").ToArray();
			text = jsonObject.GetString("text");
		}
	}
}
