/*
 * Quest record loaded from profile JSON and exposed through IQuestData to the shared quest views
 * and the QuestUtils timing helpers.
 */
using Vellatix.Json;
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt {
	public class ProfileQuestData : ServerItem, IQuestData {
		QuestTypeInfo IQuestData.questType { get { return questType; } }
		DateTime IQuestData.startedAt { get { return startedAt; } }
		/// <summary>
		/// No finish time is stored, so the IQuestData finish time is the largest possible
		/// DateTime.
		/// </summary>
		DateTime IQuestData.finishedAt { get { return DateTime.MaxValue; } }
		int IQuestData.totalSteps { get { return totalSteps; } }
		int IQuestData.currentSteps { get { return currentSteps; } }
		GameCaseInfo IQuestData.reward { get { return reward; } }
		
		
		public QuestTypeInfo questType;
		public int totalSteps;
		public bool canSkip;
		public DateTime startedAt;
		public GameCaseInfo reward;
		public int currentSteps;
		
		/// <summary>
		/// Overwrites every field from the JSON object; the questType and reward keys are resolved
		/// to database items.
		/// </summary>
		public override void Reload(IDictionary<string, object> jsonObject) {
			questType = jsonObject.GetDBItem<QuestTypeInfo>("questType");
			totalSteps = jsonObject.GetInt32("totalSteps");
			canSkip = jsonObject.GetBool("canSkip");
			startedAt = jsonObject.GetDateTime("startedAt");
			reward = jsonObject.GetDBItem<GameCaseInfo>("reward");
			currentSteps = jsonObject.GetInt32("currentSteps");
		}
		
	} // class ProfileQuestData
} // namespace Vellatix.Dirt
