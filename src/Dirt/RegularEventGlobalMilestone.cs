/*
 * Global milestone of a regular event: a reward tied to a player count. Decode reads playerCount
 * from "users" and decodes the reward from the same JSON object. It does not set index or
 * regularEvent, yet the neighbour lookups depend on both.
 */
using Vellatix.Json;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public class RegularEventGlobalMilestone : IJsonDecoding
	{
		public int index;
		public int playerCount;
		public CustomRewardData reward;
		public RegularEventItem regularEvent;

		/// <summary>
		/// ElementAtOrDefault yields null for index -1 and past the last milestone, so the first
		/// milestone has no previous and the last has no next.
		/// </summary>
		public RegularEventGlobalMilestone prevMilestone {get { return regularEvent.globalReward.milestones.ElementAtOrDefault(index - 1); }}
		public RegularEventGlobalMilestone nextMilestone {get { return regularEvent.globalReward.milestones.ElementAtOrDefault(index + 1); }}

		public void Decode(IDictionary<string, object> jsonObject)
		{
			this.playerCount = jsonObject.GetInt32("users");
			this.reward = jsonObject.CreateDecoding<CustomRewardData>();
		}
	}
}
