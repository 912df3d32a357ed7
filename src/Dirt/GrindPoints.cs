/*
 * Tracks grind point entries whose attempts are limited and come back over time. GrindPoints
 * builds one GrindPointEntry per database GrindPointInfo; on each Reload every entry reads its
 * points, stored attempt count and last-use time from the server profile data, then rebuilds its
 * GrindPointAttemptEntry slots. An entry's used-attempt count is recomputed on every read from the
 * stored count, the time since last use and secondsPerAttemp. After a reload, C_CheckAttempts
 * waits in real time for the smallest secondsToNextAttempt among unlocked entries with used
 * attempts, raises attemptsChanged and schedules itself again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Display;
using Vellatix.Dirt.Ads;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class GrindPointAttemptEntry {
		public readonly GrindPointEntry pointEntry;
		public readonly int index;

		public GrindPointAttemptEntry(GrindPointEntry pointEntry, int index) {
			this.pointEntry = pointEntry;
			this.index = index;
		}

		/// <summary>
		/// A slot is ready while the attempts left exceed its number: with 3 max and 1 used,
		/// attemptsLeft is 2, so slots 0 and 1 are ready and slot 2 is not.
		/// </summary>
		public bool ready => pointEntry.attemptsLeft > index;
	}

	public class GrindPointEntry :
		DBItemEntry<GrindPointInfo>,
		IPlayableEntry, IPlayableScoreEntry {
		public int currentPoints;

		/// <summary>
		/// Raw count as stored in the profile data; read currentAttempts for the value adjusted by
		/// the time since _lastUseDateTime.
		/// </summary>
		private int _currentAttempts;
		private DateTime _lastUseDateTime;
		/// <summary>
		/// Grows but never shrinks, so the same slot objects are reused when maxAttempts changes
		/// between reloads.
		/// </summary>
		private List<GrindPointAttemptEntry> _attemptsCache = new List<GrindPointAttemptEntry>();

		public readonly List<GrindPointAttemptEntry> attempts = new List<GrindPointAttemptEntry>();

		public GrindPointEntry(GrindPointInfo info) : base(info) { }

		public int index => info.index;

		/// <summary>
		/// Read from the game counter each time, not from the info's obsolete maxAttempts field.
		/// </summary>
		public int maxAttempts => GameCountersUtils.GetCount(info.maxAttemptsCountInfo);
		
		public float secondsToNextAttempt =>
			GameUtils.SecontsToNext(maxAttempts - _currentAttempts, _lastUseDateTime, info.secondsPerAttemp, maxAttempts);

		public BikeInfo[] bikes => sceneInfo.bikes;
		public BikeInfo[] freeBikes => ArrayUtils.EmptyArray<BikeInfo>();
		public int minBikePower => info.levelInfo.minBikePower;
		/// <summary>
		/// Playable only while unlocked and with at least one attempt left.
		/// </summary>
		public bool canPlay => info.IsUnlocked() && currentAttempts < maxAttempts;
		
		public RideSceneInfo sceneInfo => info.sceneInfo;

		IPlayableInfo IPlayableBaseEntry.info => info;
		bool IPlayableBaseEntry.useProfileBikeAndRider => true;
		string IPlayableBaseEntry.title => info.GetTitle();

		PointType IPlayableScoreEntry.pointType => AppModules.GetInstance<GrindPoints>().pointsType;
		int IPlayableScoreEntry.currentPoints => currentPoints;
		int IPlayableScoreEntry.pointsToComplete => info.pointsToComplete;

		bool IPlayableEntry.canReplay => true;
		bool IPlayableEntry.completedOnce => info.levelInfo.IsCompleted();

		IPriceable IPlayableBaseEntry.priceSource => info;
		ILockable IPlayableBaseEntry.lockSource => info;

		bool IPlayableEntry.useAttempts => true;
		bool IPlayableEntry.restorableAttempts => true;
		/// <summary>
		/// The GameUtils timed count is given the unused attempts (max minus stored), the last use
		/// and the seconds per attempt, and its result is taken from max again to get the used
		/// attempts.
		/// </summary>
		public int currentAttempts => maxAttempts - GameUtils.GetTimedCount(
			maxAttempts - _currentAttempts,
			_lastUseDateTime,
			info.secondsPerAttemp,
			maxAttempts
		);
		int IPlayableEntry.maxAttempts => maxAttempts;

		IRewardableSource IPlayableEntry.rewardsSource => info;

		public int[] pointsPerPlace => info.pointsPerPlace;

		public void Reload(ServerProfileData data) {
			currentPoints = data.GetInt32(GetItemKey("points"));

			_currentAttempts = data.GetInt32(GetItemKey("currentAttempts"));
			// With no stored last use the time falls back to DateTime.FromBinary(0), the earliest
			// DateTime value.
			_lastUseDateTime = data.GetDateTime(GetItemKey("lastUse"), DateTime.FromBinary(0));
			
			// Resizes the slot list to the current maxAttempts on each reload.
			CheckAttempts(maxAttempts);
		}

		private void CheckAttempts(int count) {
			for (var a = _attemptsCache.Count; a < count; ++a) {
				_attemptsCache.Add(new GrindPointAttemptEntry(this, a));
			}

			// Example: with 5 cached slots and count 3, attempts becomes cached slots 0 to 2 while
			// slots 3 and 4 stay cached.
			attempts.Clear();
			for (var a = 0; a < count; ++a) {
				attempts.Add(_attemptsCache[a]);
			}
		}

		public int attemptsLeft => maxAttempts - currentAttempts;
	}

	public class GrindPointInfo :
		DBItem,
		IPlayableInfo, IPriceable, IRewardableSource, ICurrencyRewardableSource, ILockable, IUnique {
		[Header("Auto"), DBItemMetaField]
		public int index;

		[Obsolete("Use maxAttemptsInfo instead"), DBItemMetaField]
		public int maxAttempts;

		[DBItemMetaField, NotNullField]
		public GameCounterInfo maxAttemptsCountInfo;

		/// <summary>
		/// Seconds per attempt, passed with the last-use time to the GameUtils timed count helpers.
		/// </summary>
		[DBItemMetaField]
		public float secondsPerAttemp;

		[Header("Auto"), NotNullField, DBItemMetaField]
		public StorylineLevelInfo levelInfo;

		[Header("Auto"), NotNullField, DBItemMetaField]
		public RideSceneInfo sceneInfo;

		[Header("Auto"), NotNullField, DBItemMetaField]
		public int[] pointsPerPlace;

		[Header("Auto"), DBItemMetaField]
		public int pointsToComplete;

		[Header("Auto"), NotNullField, DBItemMetaField]
		public PaymentData price;

		[Header("Auto"), NotNullField, DBItemMetaField]
		public CustomRewardData[] rewardItems;

		[NotNullField, DBItemMetaField]
		public CurrencyRewardData[] rewardCurrencies;

		[NotNullField, DBItemMetaField]
		public CurrencyRewardData[] rewardCurrenciesPerPlace;

		[Header("Auto"), DBItemMetaField, NotNullField]
		public ItemLockData[] lockItems;

		[NotNullField, DBItemMetaField]
		public PaymentData refreshAttemptsPrice;

		[NotNullField, DBItemMetaField]
		public AdsTargetInfo refreshAttemptAds;

		PaymentData IPriceable.price => price;

		CustomRewardData[] IRewardableSource.rewardItems => rewardItems;

		CurrencyRewardData[] ICurrencyRewardableSource.rewardCurrencies => rewardCurrencies;

		ItemLockData[] ILockable.lockItems => lockItems;

		IPlayableModuleBase IPlayableInfo.GetModule() => AppModules.GetInstance<GrindPoints>();

		string IUnique.name => base.name;
	}
	
	public class GrindPoints : PlayableModule<GrindPointInfo, GrindPointEntry> {
		public static event Action attemptsChanged;

		[NotNullField]
		public GameServerCommandInfo buyAttemptsCommand;
		
		protected override void Init() {
			foreach (var info in DB.GetItems<GrindPointInfo>()) {
				AddItemEntry(new GrindPointEntry(info));
			}
		}

		public override void Reload(bool reset, ServerProfileData data) {
			entries.ForEach(e => e.Reload(data));
			
			// Rescheduled after all entries reload, so the wait is computed from the fresh attempt
			// data.
			this.RestartCoroutine(C_CheckAttempts);
		}

		private IEnumerator C_CheckAttempts() {
			// Only unlocked entries with at least one used attempt are considered; the one with
			// the smallest secondsToNextAttempt is chosen.
			var nextPoint = entries
				.Where(p => p.info.IsUnlocked() && p.currentAttempts > 0)
				.MinElementOrDefault(p => p.secondsToNextAttempt);

			if (nextPoint == null) {
				// With no candidate the loop stops until the next Reload starts it again.
				yield break;
			}

			// realtimeSinceStartup ignores Time.timeScale, so a paused or slowed game does not
			// stretch the wait.
			var nextTime = UnityEngine.Time.realtimeSinceStartup + nextPoint.secondsToNextAttempt;
			while (nextTime > UnityEngine.Time.realtimeSinceStartup) {
				yield return null;
			}

			attemptsChanged.SafeInvoke();

			// Starts a fresh run to pick the next entry, because once time has passed another
			// entry may now be soonest.
			this.StartCoroutine(C_CheckAttempts);
		}

		/// <summary>
		/// Sends the purchase without waiting for it; local attempt counts change only when the
		/// next Reload brings new profile data.
		/// </summary>
		public void BuyAttempts(GrindPointInfo item) {
			var command = GameServer.instance.CreateCommand(buyAttemptsCommand);
			command.data.Set("item", item);
			command.start();
		}
	}
}
