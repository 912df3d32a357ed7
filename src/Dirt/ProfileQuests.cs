/*
 * Quest module that keeps the profile's quest list in the shared ServerItems store and a
 * completion entry for each quest group. Awake builds one QuestGroupEntry per QuestGroupInfo. Each
 * profile reload refreshes both the quests and every entry, and ClaimReward sends a server command
 * and then shows the returned rewards.
 */
using Vellatix.Collections;
using Vellatix.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
	public class ProfileQuests : MonoBehaviour, IProfileLoader {
		
		[NotNullField] public GameServerCommandInfo claimRewardCommand;
		
		Dictionary<QuestGroupInfo, QuestGroupEntry> _questGroups = new Dictionary<QuestGroupInfo, QuestGroupEntry>();
		/// <summary>
		/// Not cached: every access asks ServerItems for the current collection.
		/// </summary>
		public SelectionCollection<ProfileQuestData> quests { get { return ServerItems.GetItems<ProfileQuestData>(); } }
		
		#region MonoBehaviour
		
		void Awake() {
			foreach (var item in DB.GetItems<QuestGroupInfo>()) {
				_questGroups.Add(item, new QuestGroupEntry(item));
			}
			
		}
		
		#endregion
		
		#region IProfileLoader Implementation
		
		string IProfileLoader.name { get { return name; } }
		
		void IProfileLoader.Reload(bool reset, ServerProfileData data) {
			// Quest records come from the children of the profile data's quests key; the group
			// entries are reloaded afterwards from the same data.
			ServerItems.ReloadItems<ProfileQuestData>(data.data.GetChildren<IDictionary<string, object>>("quests"));
			
			_questGroups.ForEach(p => { p.Value.Reload(data); });
		}
		
		#endregion
		
		public QuestGroupEntry GetEntry(QuestGroupInfo item) { return _questGroups.GetValue(item); }
		
		public void ClaimReward(ProfileQuestData questData) {
			var command = GameServer.instance.CreateCommand(claimRewardCommand);
			command.data.Set("questId", questData.id);
			command.callback = () => { AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand(command); };
			command.start();
		}
		
	} // class ProfileQuests
} // namespace Vellatix.Dirt
