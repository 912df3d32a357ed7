using System;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Ranked seasons: the current season's index and end, when the next one starts, and the reward
	/// of a finished season that the player may claim.
	/// </summary>
	public class RankedSeasons : MonoBehaviour, IProfileLoader
	{
		public GameServerCommandInfo claimSeasonRewardCommand;

		DateTime _seasonEndsAt;
		DateTime _nextSeasonStartsAt;

		public bool hasSeasonData { get; private set; }
		public int currentSeason { get; private set; }
		public bool hasReward { get; private set; }
		public int rewardSeasonIndex { get; private set; }

		public float secondsToEnd
		{
			get { return Mathf.Max(0f, -SyncTime.GetElapsedSeconds(_seasonEndsAt)); }
		}

		public bool seasonIsActive
		{
			get { return hasSeasonData && secondsToEnd > 0; }
		}

		public float secondsBeforeStart
		{
			get { return Mathf.Max(0f, -SyncTime.GetElapsedSeconds(_nextSeasonStartsAt)); }
		}

		public float secondBeforeNextStart
		{
			get { return secondsBeforeStart; }
		}

		void IProfileLoader.Reload(bool reset, ServerProfileData data)
		{
			// A profile without a season end has no season data.
			hasSeasonData = data.data.ContainsKey("seasonEndsAt");
			currentSeason = data.GetInt32("seasonIndex", 0);
			_seasonEndsAt = data.GetDateTime("seasonEndsAt");
			_nextSeasonStartsAt = data.GetDateTime("nextSeasonStartsAt", _seasonEndsAt);
			hasReward = data.GetBool("hasSeasonReward");
			rewardSeasonIndex = data.GetInt32("rewardSeasonIndex", 0);
		}

		string IProfileLoader.name { get { return name; } }

		/// <summary>
		/// The reward shows once the server grants it; the flag comes back with the next profile
		/// reload.
		/// </summary>
		public Coroutine ClaimSeasonReward()
		{
			var command = GameServer.instance.CreateCommand(claimSeasonRewardCommand);
			command.callback = () =>
			{
				if (command.GetResultFlag())
				{
					hasReward = false;
					AppModules.GetInstance<ProfileRewards>().GotFreeRewards(command.result.GetChildren<IDictionary<string, object>>("rewards"));
				}
			};
			return command.start();
		}
	}
}
