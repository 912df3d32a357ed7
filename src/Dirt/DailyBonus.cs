/*
 * Holds one bonus entry per database daily-bonus item, refreshes every entry from server profile
 * data on reload, and sends claim requests to the game server. A successful claim hands the
 * returned rewards to ProfileRewards and then raises the static rewardClaimed event; a failed
 * claim does neither.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Vellatix.Server;
using Vellatix.Json;
using System.Linq;

namespace Vellatix.Dirt
{
	public class DailyBonus : MonoBehaviour, IProfileLoader
	{
		public GameServerCommandInfo claimCommand;
		
		private static Action _rewardClaimed;

		private Dictionary<DailyBonusInfo, DailyBonusEntry> _entries = new Dictionary<DailyBonusInfo, DailyBonusEntry>();
		
		public static event Action rewardClaimed { add { _rewardClaimed += value; } remove { _rewardClaimed -= value; } }
		
		public ICollection<DailyBonusEntry> entries { get { return _entries.Values; } }
		/// <summary>
		/// Reads the first entry, so it throws when no daily-bonus items exist.
		/// </summary>
		public int totalDays { get { return entries.First().totalDays; } }
		
		#region Unity
		
		void Awake ()
		{
			foreach (var info in DB.GetItems<DailyBonusInfo>())
				_entries.Add(info, new DailyBonusEntry(info));
		}
		
		#endregion
		
		#region IProfileLoader implementation
		
		void IProfileLoader.Reload (bool reset, ServerProfileData data)
		{
			_entries.Values.ForEach(e => e.Reload(data));
		}

		#endregion
		
		#region Public

		public DailyBonusEntry GetDailyBonusEntry (DailyBonusInfo item)
		{
			return _entries.GetValue(item);
		}
		
		public Coroutine ClaimDailyBonus (DailyBonusInfo item)
		{
			var command = GameServer.instance.CreateCommand(claimCommand);
			command.data.Set("item", item);
			
			var entry = GetDailyBonusEntry(item);
			
			// Listeners of rewardClaimed are notified only after the rewards from the result have
			// been passed on.
			command.callback = () =>
			{
				if (command.GetResultFlag())
				{
					var profileRewards = AppModules.GetInstance<ProfileRewards>();
					profileRewards.GotFreeRewards(command.result.GetChildren<IDictionary<string, object>>("rewards"));
					
					_rewardClaimed.SafeInvoke();
				}
			};
			
			// Callers can yield on the returned coroutine to wait for the claim.
			return command.start();
		}

        #endregion

        #region IProfileLoader implementation

        string IProfileLoader.name { get { return this.name; } }
        
        #endregion
	}
}
