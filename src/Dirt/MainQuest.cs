/*
 * Module that tracks the main quest chain. Awake records the highest quest index in the database,
 * and each profile reload sets the current index and the quest that matches it.
 * ClaimMainQuestReward sends a server command and shows the rewards it returns.
 */
using System.Linq;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class MainQuest : MonoBehaviour, IProfileLoader {
		
		[NotNullField] public GameServerCommandInfo claimRewardCommand;
		
		int _currentQuestIndex;
		int _lastQuestIndex;
		MainQuestInfo _currentQuestInfo;
		
		public MainQuestInfo currentQuestInfo { get { return _currentQuestInfo; } }
		/// <summary>
		/// An index past the highest one means the chain is finished; the current quest info is
		/// then null, since no quest has that index.
		/// </summary>
		public bool allQuestCompleted { get { return _currentQuestIndex > _lastQuestIndex; } }
		
		#region MonoBehaviour
		
		void Awake() {
			_lastQuestIndex = DB.GetItems<MainQuestInfo>().Max(q => q.index);
		}
		
		#endregion
		
		#region IProfileLoader Implementation
		
		string IProfileLoader.name { get { return name; } }
		
		void IProfileLoader.Reload(bool reset, ServerProfileData data) {
			_currentQuestIndex = data.GetInt32("currentMainQuestIndex");
			_currentQuestInfo = DB.GetItems<MainQuestInfo>().FirstOrDefault(q => q.index == _currentQuestIndex);
		}
		
		#endregion
		
		public void ClaimMainQuestReward(MainQuestInfo item) {
			var command = GameServer.instance.CreateCommand(claimRewardCommand);
			command.data.Set("item", item.name);
			command.callback = () => { AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand(command); };
			command.start();
		}
		
	} // class MainQuest
} // namespace Vellatix.Dirt
