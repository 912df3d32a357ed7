/*
 * Holds the player's reward state: ride rewards read from the profile, a queue of reward targets
 * the player works through, and rewards listed by the server. Reload rebuilds the ride reward
 * list, re-decoding objects whose id is already known, and on reset refills the queue with rewards
 * that have no bought slot yet. The head of the queue is the current target.
 * ContinueCurrentRewards removes it, and AddReward appends non-empty targets. Slot purchases and
 * action or server rewards go through server commands whose callbacks update local data and raise
 * the static events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vellatix;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ProfileRewards : MonoBehaviour, IProfileLoader
	{
		[NonSerialized]
		public List<ServerRewardData> currentServerRewards = new List<ServerRewardData>();

		private readonly List<RideRewardData> _currentRideRewards = new List<RideRewardData>();
		/// <summary>
		/// Keeps the list from the previous Reload so GetOrCreateRewards can find existing objects
		/// by id.
		/// </summary>
		private readonly List<RideRewardData> _prevRideRewards = new List<RideRewardData>();
		
		/// <summary>
		/// Filled once in Awake with one entry per rewardable DB item; Dictionary.Add throws if the
		/// same item appears twice.
		/// </summary>
		private readonly Dictionary<IRewardableItem, RewardItemEntry> _rewardItems = new Dictionary<IRewardableItem, RewardItemEntry>();
		private readonly Queue<RewardTarget> _rideRewardsQueue = new Queue<RewardTarget>();

		public GameServerCommandInfo getActionRewardsCommand;
		public GameServerCommandInfo buyRewardSlotCommand;
		public GameServerCommandInfo loadServerRewardsCommand;
		public GameServerCommandInfo claimServerRewardCommand;

		public GUIPopupInfo rewardsPopupInfo;
		public GUIPopupInfo freeRewardsPopupInfo;
		
		public DBItem[] hiddenRewardItems;

		public static event Action rewardsChanged;
		public static event Action rewardTargetChanged; 
		public static event Action continueCurrentReward;
		public static event Action<ActionRewardInfo> actionRewardUpdated;
		public static event Action<RewardTarget> rewardSlotsClaimed;

		public bool rewardGetting { get; private set; }

		public RewardTarget currentTarget
		{
			get
			{
				// Peek throws on an empty queue, so the count is checked first.
				return (_rideRewardsQueue.Count <= 0) ? null : _rideRewardsQueue.Peek();
			}
		}
		
		public ReadOnlyCollection<RideRewardData> currentRideRewards
		{
			get { return _currentRideRewards.AsReadOnly(); }
		}

		public bool hasUncompletedRewards
		{
			get { return currentTarget != null && currentTarget.slots.Any(); }
		}

		public bool rewardsPopupShowed
		{
			get { return GUIGame.IsPopupShowed(freeRewardsPopupInfo) || GUIGame.IsPopupShowed(rewardsPopupInfo); }
		}

		private void Awake()
		{
			foreach (var item in DB.GetItems().SelectOfType<IRewardableItem>())
			{
				_rewardItems.Add(item, new RewardItemEntry(item));
			}
		}

		/// <summary>
		/// Lazily yields one object per entry. A known id is updated in place, decoding slots
		/// pairwise up to the shorter length, so 3 existing slots and 4 entries decode only the
		/// first 3. An unknown id is decoded into a new object.
		/// </summary>
		private static IEnumerable<RideRewardData> GetOrCreateRewards(IList<RideRewardData> existedRewards, IEnumerable<IDictionary<string, object>> dataList)
		{
			foreach (var data in dataList)
			{
				var id = data.GetString("id");
				var rewardData = existedRewards.FirstOrDefault(r => r.id == id);

				if (rewardData != null)
				{
					var slots = rewardData.rewards;
					var exchangesData = data.GetChildren<IDictionary<string, object>>("rewards").ToArray();

					for (var i = 0; i < slots.Length && i < exchangesData.Length; i++)
					{
						slots[i].Decode(exchangesData[i]);
					}
				}
				else
				{
					rewardData = data.CreateDecoding<RideRewardData>();
				}
				
				yield return rewardData;
			}
		}

		void IProfileLoader.Reload(bool reset, ServerProfileData data)
		{	
			// The previous list is captured before the current one is rebuilt, because the id
			// lookups in GetOrCreateRewards read it.
			_prevRideRewards.SetItems(_currentRideRewards);
			_currentRideRewards.SetItems(GetOrCreateRewards(_prevRideRewards, data.data.GetChildren<IDictionary<string, object>>("currentRewards"))
				.Where(r => r.rewards.Any()));

			// Only a reset rebuilds the queue, with a shuffled target for each reward that has no
			// bought slot yet; otherwise queued targets stay as they are.
			if (reset)
			{
				_rideRewardsQueue.Clear();
				
				foreach (var slotReward in _currentRideRewards.Where(r => !r.canComplete && r.rewards.Any()))
				{
					_rideRewardsQueue.Enqueue(new RewardTarget(slotReward, true));
				}

				rewardsChanged.SafeInvoke();
			}
		}

		public RewardItemEntry GetRewardItemEntry(IRewardableItem item)
		{
			return _rewardItems.GetValue(item);
		}
		
		public Coroutine GetActionReward(ActionRewardInfo reward)
		{
			// Returns null without contacting the server when there is nothing to claim.
			if (reward == null || !reward.hasReward)
			{
				return null;
			}

			var command = GameServer.instance.CreateCommand(getActionRewardsCommand);

			command.data.Set("item", reward.name);
			command.callback = () =>
			{
				if (command.GetResultFlag())
				{
					actionRewardUpdated.SafeInvoke(reward);
				}
			};

			return command.start();
		}
		
		public void ContinueCurrentRewards()
		{
			var target = currentTarget;

			if (target == null)
			{
				return;
			}
			
			// The target is flagged as collected before it is dequeued, so holders of the object
			// can see it was finished.
			target.collected = true;
			
			_rideRewardsQueue.Dequeue();
			rewardsChanged.SafeInvoke();
		}

		public void AddReward(RewardTarget reward)
		{
			// A target with no slots is ignored and raises no event.
			if (!reward.slots.Any())
			{
				return;
			}

			_rideRewardsQueue.Enqueue(reward);
			
			rewardsChanged.SafeInvoke();
		}

		public Coroutine ShowRewards(RewardTarget target)
		{
			if (target.free)
			{
				return GUIPopups.instance.Show(freeRewardsPopupInfo, ShowOptions.Force, target);
			}
			else
			{
				return GUIPopups.instance.Show(rewardsPopupInfo, ShowOptions.Force, target);
			}
		}

		public Coroutine BuyRewardSlot(RewardTargetSlot slot, Action<bool> callback)
		{
			var target = slot.rewardTarget;

			// Free targets are bought locally with no server command, and null is returned instead
			// of a coroutine.
			if (target.free)
			{
				slot.bought = true;
				RewardTargetChanged(target);
				return null;
			}
			
			// Non-free targets must come from a ride reward; the cast throws if source is another
			// type.
			var rideRewardData = (RideRewardData) target.source;
			var rewardId = rideRewardData.id;
			var slotId = slot.slotId;

			var command = GameServer.instance.CreateCommand(target.customBuyCommand ?? buyRewardSlotCommand);

			command.data.Set("rewardId", rewardId);
			command.data.Set("slotId", slotId);
			command.data.Set("item", rideRewardData.target);
			
			command.callback = () =>
			{
				var serverResult = command.GetResultFlag();

				if (serverResult)
				{
					// Reads the slot back by index, so slotId must equal the slot's position in
					// rewards, as RideRewardData.Decode assigns it.
					var slotData = rideRewardData.rewards[slotId];

					slot.bought = slotData.bought;
					slot.exchanged = slotData.exchanged;
					slot.exchangedRewards = slotData.exchangedRewards;
					
					RewardTargetChanged(target);
				}
				
				// The caller is told the result whether or not the purchase succeeded.
				callback.SafeInvoke(serverResult);
			};

			return command.start();
		}

		private void RewardTargetChanged(RewardTarget rewardTarget)
		{
			// rewardSlotsClaimed fires only once enough slots are bought to continue.
			if (rewardTarget.canContinue)
			{
				rewardSlotsClaimed.SafeInvoke(rewardTarget);
			}

			rewardTargetChanged.SafeInvoke();
		}

		public RewardTargetSlot CreateSlot(IDictionary<string, object> data)
		{
			var rewardData = data.CreateDecoding<CustomRewardData>();
			var exchangesData = ParseCurrencyRewards(data.GetChildren<IDictionary<string, object>>("exchangeData"));

			return new RewardTargetSlot
			           {
				           rewardData = rewardData,
				           exchanged = data.GetBool("exchanged"),
				           exchangedRewards = exchangesData
			           };
		}

		public static CurrencyRewardData[] ParseCurrencyRewards(IEnumerable<IDictionary<string, object>> dataList)
		{
			// Entries whose gameResource does not resolve to a DB item are dropped.
			return dataList
				.Select(h => new CurrencyRewardData {gameResource = h.GetDBItem<ScoreCounterInfo>("gameResource"), count = h.GetInt32("count")})
				.Where(i => i.gameResource != null).ToArray();
		}
		
		public RewardTarget CreateFreeRewardTarget(ServerCommand command, string rewardsArrayName)
		{
			// Returns null when the server reports failure.
			return command.GetResultFlag() ? 
				CreateFreeRewardTarget(command.result.GetChildren<IDictionary<string, object>>(rewardsArrayName)) : 
				null;
		}

		public RewardTarget CreateFreeRewardTarget(ServerCommand command)
		{
			return CreateFreeRewardTarget(command, "rewards");
		}

		public RewardTarget CreateFreeRewardTarget(IEnumerable<IDictionary<string, object>> dataList)
		{
			// Slots with no item, or with an item listed in hiddenRewardItems, are dropped.
			// itemsToContinue equals the remaining count, so every slot must be bought before the
			// player can continue.
			var slots = dataList
				.Select(h => CreateSlot(h))
				.Where(s => s.rewardData.item != null && !hiddenRewardItems.Contains(s.rewardData.item))
				.ToArray();

			return new RewardTarget(slots, true, false) {itemsToContinue = slots.Length};
		}

		public void GotFreeRewards(IEnumerable<IDictionary<string, object>> dataList)
		{
			ShowRewards(CreateFreeRewardTarget(dataList));
		}

		public Coroutine LoadServerRewards()
		{
			var command = GameServer.instance.CreateCommand(loadServerRewardsCommand);
			
			command.data.Set("language", Profile.instance.languageSettingInfo.text);
			
			command.callback = () =>
			{
				if (command.GetResultFlag())
				{
					// The list is replaced only on success, and a failed request leaves the old
					// rewards in place.
					var serverRewardsData = command.result.GetDecodings<ServerRewardData>("rewards");
					currentServerRewards.SetItems(serverRewardsData);
				}
			};
			
			return command.start();
		}

		public Coroutine ClaimServerReward(string rewardId)
		{
			var command = GameServer.instance.CreateCommand(claimServerRewardCommand);
			
			command.data.Set("rewardId", rewardId);

			command.callback = () =>
				{
					if (command.GetResultFlag())
					{
						// Removes every reward with that id, but only after the server confirms
						// the claim.
						currentServerRewards.RemoveAll(r => r.id == rewardId);
					}
				};

			return command.start();
		}

		string IProfileLoader.name
		{
			get { return name; }
		}
	}
}
