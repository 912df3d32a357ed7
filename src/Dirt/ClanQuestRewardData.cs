/*
 * Clan quest reward as sent by the server: its creation time, the quest type it came from, the
 * step count and the reward case. ClanQuests passes its id when claiming.
 */
namespace Vellatix.Dirt
{
	using System;
	using System.Collections.Generic;
	using Vellatix.Json;

	public class ClanQuestRewardData : ServerItem
	{
		#region Variables

		public DateTime createdAt;
		public QuestTypeInfo questType;
		public int totalSteps;
		public GameCaseInfo reward;

		#endregion
		#region ServerItem

		/// <summary>
		/// Overwrites all four fields from the JSON on each reload.
		/// </summary>
		public override void Reload (IDictionary<string, object> jsonObject)
		{
			this.createdAt = jsonObject.GetDateTime("createdAt");
			this.reward = jsonObject.GetDBItem <GameCaseInfo> ("reward");
			this.questType = jsonObject.GetDBItem<QuestTypeInfo>("questType");
			this.totalSteps = jsonObject.GetInt32("totalSteps");
		}

		#endregion
	}
}
