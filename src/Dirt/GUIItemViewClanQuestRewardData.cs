/*
 * Item view for a clan quest reward that exposes its type, step counts and reward case.
 * currentSteps returns totalSteps, so the reward always shows full progress, and ClaimReward
 * passes the reward to the ClanQuests module.
 */
using Vellatix.DBHandlers;
using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIItemViewClanQuestRewardData : GUIItemView
	{
        public ClanQuestRewardData rewardData { get { return this.GetItem<ClanQuestRewardData>(); } }

        public QuestTypeInfo questType { get { return rewardData.questType; } }
        public int totalSteps { get { return rewardData.totalSteps; } }
        public int currentSteps { get { return totalSteps; } }
        public GameCaseInfo reward { get { return rewardData.reward; } }

        public void ClaimReward() {
            AppModules.GetInstance<ClanQuests>().ClaimReward(rewardData);
        }
    }
}
