/*
 * Module that owns the regular events. Reload refreshes every event from profile data and restarts
 * a polling coroutine. The other methods send server commands to claim rewards, load leaderboards
 * and global rewards, or request an event update. The loading flags make a second call wait for
 * the running load instead of sending another command, and each command's callback is where its
 * flag is cleared.
 */
using Vellatix.Json;
using Vellatix.Server;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

namespace Vellatix.Dirt
{
	public class RegularEvents : PlayableModule<RegularEventItem, RegularEventItem>
	{
		/// <summary>
		/// Minimum number of seconds between successful event updates, measured in real time.
		/// </summary>
		public float updateCooldown = 30;

		[NotNullField] public GUIFrameInfo menuFrameInfo;
		[NotNullField] public GameServerCommandInfo claimEventRewardCommand;
		[NotNullField] public GameServerCommandInfo loadLeadrboardCommand;
		[NotNullField] public GameServerCommandInfo loadGlobalRewardCommand;
		[NotNullField] public GameServerCommandInfo updateEventsCommand;
		[NotNullField] public TextItem textItem;

		/// <summary>
		/// Real time of the last successful update. It starts at zero, so with the default
		/// 30-second cooldown the first update can happen 30 seconds after startup.
		/// </summary>
		private float _lastUpdateAt;

		public bool leaderboardLoading {get; private set;}
		public bool globalRewardLoading {get; private set;}
		/// <summary>
		/// Positive while the cooldown is still running; for example, a last update at 100 s with
		/// the time now 112 s gives 100 + 30 - 112 = 18 seconds.
		/// </summary>
		public float timeToNextUpdate {get { return _lastUpdateAt + updateCooldown - Time.realtimeSinceStartup; }}

		public Coroutine ClaimEventReward(RegularEventItem item)
		{
			var command = GameServer.instance.CreateCommand(claimEventRewardCommand);
			command.data.Set("item", item.name);
			command.callback = () =>
			{
				if (command.GetResultFlag())
				{
					var profileRewards = AppModules.GetInstance<ProfileRewards>();
					// Rewards returned by the server go to ProfileRewards as free rewards, and
					// only when the result flag is set.
					profileRewards.GotFreeRewards(command.result.GetChildren<IDictionary<string, object>>("rewards"));
				}
			};

			return command.start();
		}

		public override void Reload(bool reset, ServerProfileData data)
		{
			ServerItems.ReloadItems<RegularEventItem>(data.data.GetChildren<IDictionary<string, object>>("regularEvents"));
			// Restarting keeps a single polling loop, and that loop then reads the freshly
			// reloaded item list.
			this.RestartCoroutine(C_UpdateRegularEvents);
		}

		public override RegularEventItem GetItemEntry(RegularEventItem item)
		{
			return item;
		}

		public override Coroutine ExitFromRide(RegularEventItem item)
		{
			return StartCoroutine(C_ExitFromRide(item));
		}

		IEnumerator C_ExitFromRide(RegularEventItem item)
		{
			yield return AppModules.GetInstance<GUIGame>().ShowMenu(menuFrameInfo);
			yield return AppModules.GetInstance<GUIGame>().ShowPlayPopup(item);
		}

		public Coroutine LoadLeaderboard(RegularEventItem item)
		{
			// While a load is running, a caller gets a wait on the flag instead of a second
			// request; the item passed to that call is not loaded.
			if (leaderboardLoading)
				return this.WaitWhile(m => m.leaderboardLoading);

			leaderboardLoading = true;

			var command = GameServer.instance.CreateCommand(loadLeadrboardCommand);
			command.data.Set("item", item.name);
			command.callback = () =>
			{
				// The flag is cleared before the result is checked, so a failed load still lets
				// later calls through.
				leaderboardLoading = false;

				if (command.GetResultFlag())
				{
					var players = command.result.GetChildren<IDictionary<string, object>>("players").Select(GameLeaderboardUtils.ParsePlayer).ToList();
					// Each parsed player gets the module's point type before the list is handed to
					// the leaderboard.
					players.ForEach(p => {p.pointType = pointsType;});
					item.leaderboardData.SetPlayers(players);
				}
			};

			return command.start();
		}

		public Coroutine LoadGlobalReward(RegularEventItem item)
		{
			if (globalRewardLoading)
				return this.WaitWhile(m => m.globalRewardLoading);

			globalRewardLoading = true;

			var command = GameServer.instance.CreateCommand(loadGlobalRewardCommand);
			command.data.Set("item", item.name);
			command.callback = () =>
			{
				globalRewardLoading = false;

				if (command.GetResultFlag())
				{
					var playerCount = command.result.GetInt32("playerCount");
					var milestones = command.result.GetDecodings<RegularEventGlobalMilestone>("rewards");
					item.globalReward.SetData(milestones, playerCount);
				}
			};

			return command.start();
		}

		public Coroutine UpdateRegularEvents()
		{
			var command = GameServer.instance.CreateCommand(updateEventsCommand);
			command.callback = () =>
			{
				// Only a successful update resets the cooldown; after a failure timeToNextUpdate
				// stays at zero or below, so the loop can retry a second later.
				if (command.GetResultFlag())
					_lastUpdateAt = Time.realtimeSinceStartup;
			};

			return command.start();
		}

		IEnumerator C_UpdateRegularEvents()
		{
			var serverProfile = AppModules.GetInstance<ServerProfile>();
			// The event list is captured once per run of the coroutine, which is why Reload
			// restarts it.
			var regularEvents = ServerItems.GetItems<RegularEventItem>().ToArray();

			while (true)
			{
				while (timeToNextUpdate > 0)
					yield return new WaitForSeconds(1);

				// An update is requested only when some event has passed rewardsAt but has no
				// "rewards" key yet.
				var needUpdate = regularEvents.Any(i => i.shouldHaveRewards && !i.hasRewards);

				if (needUpdate)
					yield return UpdateRegularEvents();

				yield return new WaitForSeconds(1);
			}
		}
	}
}
