/*
 * Fetches the local player's ride result from the server. GetRewards waits for login, then sends
 * the finish command with the level name, position, time and quest steps. LoadReward then stores
 * currencies, the rating change, the completion flag, any case won and an unclaimed reward target.
 * Other code can poll gettingRewards and rewardLoaded. Ride.clearState resets every value and
 * stops a request in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Client;
using Vellatix.Json;
using Vellatix.Server;
using Vellatix.Utils;
using Random = UnityEngine.Random;

namespace Vellatix.Dirt
{
	public class RideReward : MonoBehaviour
	{
		public static event Action localPlayerGetRewards;

		public static event Action<IPlayableInfo> finishRide;

		public CurrencyRewardData[] rewardCurrencies { get; private set; }

		public int ratingDelta { get; private set; }

		public bool rewardLoaded { get; private set; }

		public bool hasReward { get; private set; }

		public bool levelCompleted { get; private set; }

		public bool gettingRewards { get; private set; }

		public RewardTarget rideRewardTarget { get; private set; }

		/// <summary>
		/// The case the ride won, or null.
		/// </summary>
		public GameCaseInfo gameCaseInfo { get; private set; }

		private void OnEnable()
		{
			Ride.clearState += OnClearState;
		}

		private void OnDisable()
		{
			Ride.clearState -= OnClearState;
		}

		private void OnClearState()
		{
			var profileRewards = AppModules.GetInstance<ProfileRewards>();
			rewardCurrencies = ArrayUtils.EmptyArray<CurrencyRewardData>();
			rewardLoaded = false;
			hasReward = false;
			levelCompleted = false;
			ratingDelta = 0;
			gettingRewards = false;
			rideRewardTarget = null;
			gameCaseInfo = null;
			StopAllCoroutines();
		}

		public Coroutine GetRewards()
		{
			return StartCoroutine(C_GetRewards());
		}

		protected virtual IEnumerator C_GetRewards()
		{
			gettingRewards = true;
			yield return StartCoroutine(C_FinishLevel());
			gettingRewards = false;
			OnGetRewards();
		}

		private IEnumerator C_FinishLevel()
		{
			var serverProfile = AppModules.GetInstance<ServerProfile>();
			// Polls once per frame until the server profile reports a login.
			while (!serverProfile.isLoggedIn)
			{
				yield return 0;
			}

			// The cast throws if the current ride is not a BaseRideNetwork.
			var ride = (BaseRideNetwork)Ride.instance;
			var levelEntry = ride.levelEntry;
			var localRidePlayer = ride.localPlayer;
			var module = levelEntry.info.GetModule();

			var command = GameServer.instance.CreateCommand(module.finishRideCommand);
			var finished = localRidePlayer.stateData.finished;
			// An unfinished ride is sent as position -1 and time -1.
			var rideResultPosition = finished ? localRidePlayer.stateData.rideResultPosition : -1;
			var rideResultTime = finished ? localRidePlayer.stateData.rideTime : -1f;

			command.data.Set("item", levelEntry.info.name);
			command.data.Set("position", rideResultPosition);
			command.data.Set("time", rideResultTime);
			// Quest progress of the ride: each steps handler under its result key.
			foreach (var handler in FindObjectsOfType<RideQuestStepsHandler>())
			{
				command.data.Set(handler.resultKey, handler.GetSteps());
			}
			// Waits until the server command completes before reading its result.
			yield return command.start.Invoke();

			LoadReward(command, levelEntry.info);
			// finishRide is raised before rewardLoaded becomes true, so its listeners see the
			// values from LoadReward but not the flag.
			finishRide.SafeInvoke(levelEntry.info);

			rewardLoaded = true;
		}

		private void LoadReward(ServerCommand command, IPlayableInfo levelInfo)
		{
			hasReward = command.GetResultFlag();
			rewardCurrencies = GetResultRewards(command.result);
			ratingDelta = command.result.GetInt32("ratingDelta");
			levelCompleted = command.result.GetBool("completed");
			gameCaseInfo = command.result.GetDBItem<GameCaseInfo>("case", null);

			var profileRewards = AppModules.GetInstance<ProfileRewards>();
			var currentRewards = profileRewards.currentRideRewards;
			// Takes the first current reward for this level with no bought slot; a reward with an
			// empty slot list also qualifies.
			var claimTarget =
				currentRewards.FirstOrDefault(
					r => r.target == levelInfo && r.rewards.All(s => !s.bought));

			if (claimTarget != null)
			{
				var module = levelInfo.GetModule();
				rideRewardTarget = new RewardTarget(claimTarget, true);
				rideRewardTarget.customBuyCommand = module.customClaimRewardSlotCommand;
			}
		}

		protected void OnGetRewards()
		{
			localPlayerGetRewards.SafeInvoke();
		}

		public static CurrencyRewardData[] GetResultRewards(IDictionary<string, object> jsonObject)
		{
			// Drops entries that have no resource or a count of zero or less; RideRewardBonusAds
			// uses this filter too.
			return jsonObject.GetDecodings<CurrencyRewardData>("rewardCurrencies").Where(
				r => r.gameResource != null && r.count > 0).ToArray();
		}
	}
}
