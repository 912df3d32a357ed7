/*
 * Clan quest state filled from a server JSON dictionary by Reload and exposed read-only through
 * IQuestData. createdAt and rewardExperience are stored but not part of the interface. ClanQuests
 * uses createdAt to order its quest list.
 */
namespace Vellatix.Dirt
{
	using System;
	using System.Collections.Generic;
	using Vellatix.Json;
	using UnityEngine;

	public class ClanQuestData : ServerItem, IQuestData
	{
		public DateTime createdAt;
		public DateTime startedAt;
		public DateTime finishedAt;
		public QuestTypeInfo questType;
		public int totalSteps;
		public int rewardExperience;
		public int currentSteps;
		public GameCaseInfo reward;

		#region IQuestData implementation

		QuestTypeInfo IQuestData.questType
		{
			get { return this.questType; }
		}

		DateTime IQuestData.startedAt
		{
			get { return this.startedAt; }
		}

		DateTime IQuestData.finishedAt
		{
			get { return this.finishedAt; }
		}

		int IQuestData.totalSteps
		{
			get { return this.totalSteps; }
		}

		/// <summary>
		/// Read with totalSteps as progress, e.g. currentSteps 3 of totalSteps 10.
		/// </summary>
		int IQuestData.currentSteps
		{
			get { return this.currentSteps; }
		}

		GameCaseInfo IQuestData.reward
		{
			get { return this.reward; }
		}

		#endregion
		#region ServerItem overrides

		/// <summary>
		/// Every field is overwritten on each reload. Quest type and reward are read through
		/// GetDBItem as QuestTypeInfo and GameCaseInfo entries named in the JSON, while the dates
		/// and counts are parsed directly.
		/// </summary>
		public override void Reload (IDictionary<string, object> jsonObject)
		{
			this.createdAt = jsonObject.GetDateTime("createdAt");
			this.startedAt = jsonObject.GetDateTime("startedAt");
			this.finishedAt = jsonObject.GetDateTime("finishedAt");
			this.questType = jsonObject.GetDBItem<QuestTypeInfo>("questType");
			this.totalSteps = jsonObject.GetInt32("totalSteps");
			this.rewardExperience = jsonObject.GetInt32("rewardExperience");
			this.reward = jsonObject.GetDBItem <GameCaseInfo> ("reward");
			this.currentSteps = jsonObject.GetInt32 ("currentSteps");
		}

		#endregion
	}
}
