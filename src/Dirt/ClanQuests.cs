/*
 * Keeps the clan's quest and quest-reward lists in step with clan data delivered through
 * Clans.reloadClandData. Each reload passes the JSON entries to ServerItems and copies the
 * resulting items back into a local list ordered by createdAt. After both lists are refreshed, it
 * raises the static questChanged event. ClaimReward sends the claim command, and when the result
 * flag is set it replaces the current clan with the command result before showing the rewards.
 */
namespace Vellatix.Dirt
{
	using System;
	using System.Collections.Generic;
	using Vellatix.Json;
	using Vellatix.Server;
	using UnityEngine;

	public class ClanQuests : MonoBehaviour
	{
		#region Variables

		[NotNullField] public GameServerCommandInfo claimQuestRewardCommand;

		private List<ClanQuestData> _quests = new List<ClanQuestData>();
		private List<ClanQuestRewardData> _questRewards = new List<ClanQuestRewardData>();

		#endregion
		#region Events

		public static event Action questChanged;

		#endregion
		#region Properties

		public List<ClanQuestData> quests
		{
			get { return this._quests; }
		}

		public List<ClanQuestRewardData> questRewards
		{
			get { return this._questRewards; }
		}

		#endregion
		#region Unity methods

		private void OnEnable()
		{
			Clans.reloadClandData += this.OnReloadClandData;
		}

		private void OnDisable()
		{
			Clans.reloadClandData -= this.OnReloadClandData;
		}

		#endregion
		#region Clan data

		private void OnReloadClandData (IDictionary<string, object> clanData)
		{
			// A null payload is handled as empty lists of entries for both quests and rewards.
			if (clanData != null)
			{
				this.ReloadQuests (clanData.GetChildren<IDictionary<string, object>>("quests"));
				this.ReloadQuestRewards (clanData.GetChildren<IDictionary<string, object>> ("questRewards"));
			}
			else
			{
				this.ReloadQuests (ArrayUtils.EmptyArray<IDictionary<string, object>>());
				this.ReloadQuestRewards (ArrayUtils.EmptyArray<IDictionary<string, object>> ());
			}

			// Raised only after both lists are reloaded, so listeners see them together.
			questChanged.SafeInvoke();
		}

		public void ReloadQuests(IEnumerable<IDictionary<string, object>> dataList)
		{
			// ServerItems must be reloaded before GetItems reads the items back.
			ServerItems.ReloadItems<ClanQuestData>(dataList);
			this._quests.SetItems(ServerItems.GetItems<ClanQuestData>());
			// Ordered by creation time.
			this._quests.Sort(q => q.createdAt);
		}

		public void ReloadQuestRewards(IEnumerable<IDictionary<string, object>> dataList)
		{
			ServerItems.ReloadItems<ClanQuestRewardData>(dataList);
			this._questRewards.SetItems(ServerItems.GetItems<ClanQuestRewardData>());
			this._questRewards.Sort(q => q.createdAt);
		}

		#endregion
		#region Methods

		public void ClaimReward(ClanQuestRewardData rewardData)
		{
			ServerCommand cmd = GameServer.instance.CreateCommand(this.claimQuestRewardCommand);
			cmd.data.Set("rewardId", rewardData.id);
			// The lambda captures cmd so it can read the flag and result once the command
			// completes.
			cmd.callback = () => {
				if(cmd.GetResultFlag())
				{
					AppModules.GetInstance<Clans>().SetCurrentClan(cmd.result);
				}

				// Rewards are shown whether or not the result flag was set.
				AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand(cmd);
			};

			cmd.start();
		}

		#endregion
	}
}
