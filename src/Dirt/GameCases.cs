/*
 * Keeps per-profile loot case state, along with the counters and the price, lock and completion
 * helpers the game reads from profile data. GameCases builds one entry per database case and slot
 * in Awake. Each profile reload refills those entries from ServerProfileData and restarts a
 * coroutine that sleeps until the nearest case cooldown ends, then raises the static
 * attemptsChanged event. Slot actions go out as server commands that carry the slot, and their
 * success handler runs only on a positive result. Each GameCounter subclass turns profile values,
 * server time, real time or other counters into one integer count; Load refreshes with a reset and
 * Reload refreshes without one.
 */
namespace Vellatix.Dirt
{
    using Vellatix.Json;
    using Vellatix.Server;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Per-profile state of one case: free attempt counts, cooldown timestamps and the rolled slot
    /// contents. The slot list is sized once from the case rewards and then refilled in place by
    /// Reload.
    /// </summary>
    public class GameCaseEntry : DBItemEntry<CaseInfo>
    {
        public bool hasAdsBonus;
        private System.DateTime _lastUseDateTime;
        private System.DateTime _refreshDateTime;
        private int _currentAttempts;
        /// <summary>
        /// Both lists start with room for 50. _slots holds one reusable CaseSlotData per reward
        /// unit, while _currentSlots holds only those that had an item after the last Reload.
        /// </summary>
        private List<CaseSlotData> _slots = new List<CaseSlotData>(50);
        private List<CaseSlotData> _currentSlots = new List<CaseSlotData>(50);

        public GameCaseEntry(CaseInfo info) : base(info)
        {
            // The slot count is the sum of every reward group's count, so groups of 3 and 2 give 5
            // slots; a case with no rewards has no slots.
            int slotCount = LinqReplacement.Sum<GameCaseSlotsData>(info.rewards, r => r.count);
            for (int i = 0; i < slotCount; i++)
            {
                this._slots.Add(new CaseSlotData());
            }
        }

        public void Reload(ServerProfileData data)
        {
            // Every key is prefixed with this entry's item key, so several cases can share one
            // profile data object without clashing.
            this._lastUseDateTime = data.GetDateTime(this.GetItemKey("lastUsage"), new System.DateTime(0L));
            this._currentAttempts = data.GetInt32(this.GetItemKey("currentAttempts"), 0);
            this._refreshDateTime = data.GetDateTime(this.GetItemKey("refreshTime"), new System.DateTime(0L));
            this.hasAdsBonus = data.GetBool(this.GetItemKey("hasAdsBonus"), false);
            IDictionary<string, object>[] slotsData = JsonValuesUtils.GetArray<IDictionary<string, object>>(data.data, this.GetItemKey("slots"), ArrayUtils.EmptyArray<IDictionary<string, object>>());
            // The loop walks the fixed slot list, not the server array, so extra server entries
            // are ignored. For an index the server did not send, Decode gets whatever
            // ElementAtOrDefault returns, and it leaves the slot untouched when that is null.
            for (int i = 0; i < this._slots.Count; i++)
            {
                this.Decode(ArrayUtils.ElementAtOrDefault<IDictionary<string, object>>(slotsData, i), this._slots[i]);
            }
            // Rebuilds the visible list from the slots that decoded an item, so empty slots are
            // hidden from currentSlots.
            ArrayUtils.SetItems<CaseSlotData>(this._currentSlots, LinqReplacement.Where<CaseSlotData>(this._slots, s => s.item != null));
        }

        private void Decode(IDictionary<string, object> data, CaseSlotData slot)
        {
            // On null data the slot keeps its previous item, count and probability. When the
            // object is present, a missing key resets that field to null or 0.
            if (data != null)
            {
                slot.item = JsonValuesUtils.GetDBItem<DBItem>(data, "item", null);
                slot.count = JsonValuesUtils.GetInt32(data, "count", 0);
                slot.probability = JsonValuesUtils.GetSingle(data, "probability", 0f);
            }
        }

        public int maxFreeAttempts
        {
            get
            {
                // The free attempt limit is itself read from a game counter, so it can change
                // without reloading this entry.
                return this.info.maxCountInfo.GetCount();
            }
        }

        public int currentAttempts
        {
            get
            {
                // Once refreshCooldown seconds have passed since the refresh time, the stored
                // attempt count no longer applies and the full maximum is reported. For example, a
                // cooldown of 3600 with 4000 seconds elapsed gives maxFreeAttempts.
                return ((SyncTime.GetElapsedSeconds(this._refreshDateTime) >= this.info.refreshCooldown) ? this.maxFreeAttempts : this._currentAttempts);
            }
        }

        public float secondsToNextAttempt
        {
            get
            {
                // With attempts left, the wait is the per-attempt cooldown since last use;
                // otherwise it is the time until the full refresh. For example, attemptCooldown 60
                // with the last use 45 seconds ago gives 15. Negative values clamp to 0, meaning
                // ready.
                return Mathf.Max(0f, (this.currentAttempts > 0) ? (this.info.attemptCooldown - SyncTime.GetElapsedSeconds(this._lastUseDateTime)) : (this.info.refreshCooldown - SyncTime.GetElapsedSeconds(this._refreshDateTime)));
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<CaseSlotData> currentSlots
        {
            get
            {
                // Returns a read-only wrapper over the live list, so its contents change after the
                // next Reload.
                return this._currentSlots.AsReadOnly();
            }
        }
    }

    public class GameCaseRewardsInfo : DBItem
    {
        [NotNullField, DBItemMetaField]
        public CaseSlotData[] slots;
    }

    /// <summary>
    /// Reward group of a case; count is the number of slots this group adds to a GameCaseEntry.
    /// </summary>
    [Serializable]
    public class GameCaseSlotsData
    {
        [NotNullField, DBItemMetaField]
        public GameCaseRewardsInfo rewardsInfo;
        [DBItemMetaField]
        public int count;
        [DBItemMetaField]
        public float probability;
    }

    /// <summary>
    /// Module holding one GameCaseEntry per CaseInfo and one GameCaseSlotEntry per GameCaseSlotInfo
    /// from the database. The entries are built in Awake and refreshed from profile data through
    /// IProfileLoader, and slot unlock and reward claim commands are sent from here.
    /// </summary>
    public class GameCases : MonoBehaviour, IProfileLoader
    {
        public GameServerCommandInfo buyCaseCommand;
        public GameServerCommandInfo getFreeCaseCommand;
        public GUIFrameInfo casesMenuInfo;
        public GameServerCommandInfo startUnlockSlotCommand;
        public GameServerCommandInfo payUnlockSlotCommand;
        public GameServerCommandInfo claimSlotRewardCommand;
        /// <summary>
        /// The keys are the DB items themselves. GetCaseEntry and GetSlotEntry return null for an
        /// item that was not in the database at Awake.
        /// </summary>
        private Dictionary<CaseInfo, GameCaseEntry> _cases = new Dictionary<CaseInfo, GameCaseEntry>();
        private Dictionary<GameCaseSlotInfo, GameCaseSlotEntry> _slots = new Dictionary<GameCaseSlotInfo, GameCaseSlotEntry>();

        private IEnumerator C_CheckAttempts()
        {
            // Picks the case with the shortest positive wait. Cases already at 0 are excluded, so
            // a ready case does not make the loop fire again at once.
            GameCaseEntry nextCase = ArrayUtils.MinElementOrDefault<GameCaseEntry, float>(LinqReplacement.Where<GameCaseEntry>(this._cases.Values, p => p.secondsToNextAttempt > 0f), p => p.secondsToNextAttempt);
            if (nextCase != null)
            {
                // The wait runs in real time, so Time.timeScale does not affect it. The target
                // time is fixed when the wait starts.
                float nextTime = Time.realtimeSinceStartup + nextCase.secondsToNextAttempt;
                while (nextTime > Time.realtimeSinceStartup)
                {
                    yield return 0;
                }
                // Listeners are told once per expiry, then a fresh run picks the next nearest
                // case. When no case is waiting, the chain ends until the next profile reload
                // restarts it.
                CommonUtils.SafeInvoke(attemptsChanged);
                MonoBehaviourUtils.StartCoroutine(this, this.C_CheckAttempts);
            }
        }

        private void Awake()
        {
            // Dictionary.Add throws on a duplicate key, so each DB item must appear only once.
            foreach (CaseInfo info in DB.GetItems<CaseInfo>())
            {
                this._cases.Add(info, new GameCaseEntry(info));
            }
            foreach (GameCaseSlotInfo info in DB.GetItems<GameCaseSlotInfo>())
            {
                this._slots.Add(info, new GameCaseSlotEntry(info));
            }
        }

        void IProfileLoader.Reload(bool reset, ServerProfileData data)
        {
            // Entries must be reloaded before the checker restarts, because it reads their new
            // cooldown times to choose what to wait for.
            ArrayUtils.ForEach<GameCaseEntry>(this._cases.Values, c => c.Reload(data));
            ArrayUtils.ForEach<GameCaseSlotEntry>(this._slots.Values, c => c.Reload(data));
            MonoBehaviourUtils.RestartCoroutine(this, this.C_CheckAttempts);
        }

        public GameCaseEntry GetCaseEntry(CaseInfo info)
        {
            return ArrayUtils.GetValue<CaseInfo, GameCaseEntry>(this._cases, info, null);
        }

        public GameCaseSlotEntry GetSlotEntry(GameCaseSlotInfo info)
        {
            return ArrayUtils.GetValue<GameCaseSlotInfo, GameCaseSlotEntry>(this._slots, info, null);
        }

        /// <summary>
        /// Only one case unlocks on its timer at a time.
        /// </summary>
        public bool canStartUnlockSlot
        {
            // True while no slot holds a case that is still counting down; a case whose timer has
            // finished no longer blocks a new unlock.
            get { return !LinqReplacement.Any<GameCaseSlotEntry>(this._slots.Values, s => s.hasCase && s.unlocking && !s.caseUnlocked); }
        }

        public bool hasEmptySlot
        {
            // True when at least one slot holds no case; false when there are no slots at all.
            get { return LinqReplacement.Any<GameCaseSlotEntry>(this._slots.Values, s => !s.hasCase); }
        }

        public Coroutine StartUnlockSlot(GameCaseSlotInfo info)
        {
            return this.SendSlotCommand(this.startUnlockSlotCommand, info, null);
        }

        /// <summary>
        /// Opens the case at once for what is left of its unlock price.
        /// </summary>
        public Coroutine PayAndUnlockSlot(GameCaseSlotInfo info)
        {
            // The price is read from the slot entry, so info must be a slot that GetSlotEntry
            // knows; an unknown slot gives a null entry.
            PaymentData price = this.GetSlotEntry(info).unlockPrice;
            // A free price (count 0 or less) skips the balance check. Otherwise a shortfall hands
            // over to GamePurchases with a retry that calls this method again, and the caller gets
            // null instead of a coroutine.
            if (!price.IsFreePrice() && !price.CanBuy())
            {
                AppModules.GetInstance<GamePurchases>().CantReleasePrice(price, () => this.PayAndUnlockSlot(info));
                return null;
            }
            return this.SendSlotCommand(this.payUnlockSlotCommand, info, null);
        }

        public Coroutine ClaimCaseSlotReward(GameCaseSlotInfo info)
        {
            // On success, the reward list under the result key "rewards" is passed to
            // ProfileRewards as free rewards.
            return this.SendSlotCommand(this.claimSlotRewardCommand, info, command =>
                AppModules.GetInstance<ProfileRewards>().GotFreeRewards(command.result.GetChildren<IDictionary<string, object>>("rewards")));
        }

        private Coroutine SendSlotCommand(GameServerCommandInfo commandInfo, GameCaseSlotInfo info, Action<ServerCommand> succeed)
        {
            ServerCommand command = GameServer.instance.CreateCommand(commandInfo);
            // The slot goes to the server under the "item" key.
            command.data.Set("item", info);
            // The callback reads the same command object it is attached to. succeed runs only when
            // it was given and the result flag is true, so a failure triggers nothing here.
            command.callback = () =>
            {
                if (succeed != null && command.GetResultFlag())
                {
                    succeed(command);
                }
            };
            // Returns the coroutine of the started command, so callers can yield on it.
            return command.start();
        }

        /// <summary>
        /// What a case may hold: bike parts grouped by rarity, other items with their count range.
        /// </summary>
        public static RewardDescription GetCaseRewardDescription(GameCaseInfo info)
        {
            var items = new List<RewardItemDescription>();
            var bikeParts = new List<BikePartRarityDescription>();
            // Bike part rewards are described by rarity using only their maxCount, while every
            // other reward keeps both its min and max count.
            foreach (GameCaseRewardData reward in info.rewards)
            {
                if (RewardDescriptionUtils.IsRewardOfType<BikePartRewardInfo>(reward.item))
                {
                    RewardDescriptionUtils.AddBikePartDescription(bikeParts, reward.item, reward.maxCount);
                }
                else
                {
                    RewardDescriptionUtils.AddRewardItemDescription(items, reward.item, reward.minCount, reward.maxCount);
                }
            }
            return new RewardDescription { items = items.ToArray(), bikePartRarities = bikeParts.ToArray() };
        }

        public void OpenLink(CaseInfo info)
        {
            // Opens the cases menu with the chosen case as its single argument.
            GUIFrames.instance.Show(this.casesMenuInfo, ShowOptions.None, new object[] { info });
        }

        /// <summary>
        /// Static, so subscribers hear about attempt changes without needing a reference to the
        /// module instance.
        /// </summary>
        public static event Action attemptsChanged;

        public ICollection<GameCaseEntry> cases
        {
            get
            {
                // This is the dictionary's live value collection, not a copy.
                return this._cases.Values;
            }
        }

        string IProfileLoader.name
        {
            get
            {
                // Reports the GameObject name as the loader name.
                return base.name;
            }
        }
    }
}

namespace Vellatix.Dirt
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Extension helpers over IBuyable. The lookup that needs the GamePurchases module reports not
    /// bought when that module is missing.
    /// </summary>
    public static class BuyableUtils
    {
        /// <summary>
        /// Cached delegate for PaymentDataUtils.GetAbsolutePrice. It is created on first use so
        /// later calls reuse it instead of building a new delegate each time.
        /// </summary>
        private static Func<PaymentData, float> absolutePriceGetter;

        public static bool IsBought(this IBuyable item)
        {
            GamePurchases instance = AppModules.GetInstance<GamePurchases>();
            return (((instance != null) && instance.IsItemBought(item)));
        }

        public static bool IsFreePayment(this IBuyable item)
        {
            // An item is free when it has no prices or when any one price is 0 or less, so prices
            // of 100 coins and 0 gems count as free.
            return ((item.prices.Length == 0) || LinqReplacement.Any<PaymentData>(item.prices, p => p.count <= 0));
        }

        public static float GetAbsolutePrice(this IBuyable item)
        {
            PaymentData[] prices = item.prices;
            if (absolutePriceGetter == null)
            {
                absolutePriceGetter = new Func<PaymentData, float>(PaymentDataUtils.GetAbsolutePrice);
            }
            // Adds up the absolute value of every price. A price with no currency adds 0, and an
            // empty price list gives 0.
            return LinqReplacement.Sum<PaymentData>(prices, absolutePriceGetter);
        }

        public static bool IsUnbought(this IBuyable item)
        {
            // Also true when GamePurchases is missing, since IsBought then returns false.
            return !item.IsBought();
        }
    }

    public static class CompletableUtils
    {
        public static bool IsCompleted(this ICompletable item)
        {
            // The entry is dereferenced directly, so GetEntry must return a non-null entry here.
            ICompletableEntry entry = item.GetEntry();
            return (entry.completed);
        }

        public static bool IsUncompleted(this ICompletable item)
        {
            return !item.IsCompleted();
        }
    }

    /// <summary>
    /// Lock checks go through ProfileLockers; when that module is missing, every item counts as
    /// locked.
    /// </summary>
    public static class LocakableUtils
    {
        public static bool IsLocked(this ILockable item)
        {
            return !item.IsUnlocked();
        }

        public static bool IsUnlocked(this ILockable item)
        {
            ProfileLockers instance = AppModules.GetInstance<ProfileLockers>();
            return (((instance != null) && instance.IsItemUnlocked(item)));
        }

        /// <summary>
        /// Same check for a raw lock list, for callers that have no ILockable item.
        /// </summary>
        public static bool IsUnlocked(ItemLockData[] lockItems)
        {
            ProfileLockers instance = AppModules.GetInstance<ProfileLockers>();
            return (((instance != null) && instance.IsItemUnlocked(lockItems)));
        }
    }

    /// <summary>
    /// Forwards to the PaymentData helpers for the item's single price.
    /// </summary>
    public static class PriceableUtils
    {
        public static bool CanBuy(this IPriceable priceable)
        {
            return priceable.price.CanBuy();
        }

        public static float GetAbsolutePrice(this IPriceable priceable)
        {
            return priceable.price.GetAbsolutePrice();
        }

        public static bool IsFreePrice(this IPriceable priceable)
        {
            return priceable.price.IsFreePrice();
        }
    }
}

namespace Vellatix.Dirt
{
    using Vellatix.Json;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class ItemLockData
    {
        [NotNullField, DBItemMetaField]
        public DBItem item;
        [NotNullField, DBItemMetaField]
        public ProfileLockerInfo lockerInfo;
        [DBItemMetaField]
        public int count;
    }

    [Serializable]
    public class PaymentData : IJsonDecoding
    {
        [NotNullField, DBItemMetaField]
        public GameCurrencyInfo gameResource;
        [DBItemMetaField]
        public int count;

        /// <summary>
        /// Missing keys leave a null currency and a count of 0, which IsFreePrice treats as free.
        /// </summary>
        public void Decode(IDictionary<string, object> jsonObject)
        {
            this.gameResource = JsonValuesUtils.GetDBItem<GameCurrencyInfo>(jsonObject, "gameResource", null);
            this.count = JsonValuesUtils.GetInt32(jsonObject, "count", 0);
        }
    }

    public static class PaymentDataUtils
    {
        public static bool CanBuy(this PaymentData data)
        {
            // A price is affordable when the owned amount of its currency is at least the price,
            // so owning 50 against a price of 50 passes.
            return (data.gameResource.GetCount() >= data.count);
        }

        public static float GetAbsolutePrice(int price, GameCurrencyInfo currency)
        {
            // Converts through GameBalance; BuyableUtils adds these results together across
            // currencies.
            return GameBalance.GetAbsoluteCount(currency, price);
        }

        public static float GetAbsolutePrice(this PaymentData data)
        {
            // A price without a currency is worth 0 instead of reaching GameBalance.
            return ((data.gameResource == null) ? 0f : GetAbsolutePrice(data.count, data.gameResource));
        }

        public static bool IsFreePrice(this PaymentData data)
        {
            // Negative counts are treated as free, just as 0 is.
            return (data.count <= 0);
        }
    }
}

namespace Vellatix.Dirt
{
    using Vellatix.NGUI;
    using System;

    [DBTextureInfo, DBSprite]
    public class PointType : DBItem
    {
    }
}


namespace Vellatix.Dirt
{
    using System;
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Session length in whole seconds of real time since startup, minus any pause longer than
    /// maxPauseTime. Nothing is loaded from the profile.
    /// </summary>
    public class AppSessionTimeLengthCounter : GameCounter
    {
        private float _totalPauseTime;
        private float _timerOnPause;
        /// <summary>
        /// Pauses of up to this many seconds still count as session time.
        /// </summary>
        public float maxPauseTime = 10f;

        public override int count
        {
            get
            {
                return this.seconds;
            }
        }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // Stores the real-time clock at the moment the app pauses.
                this._timerOnPause = this.timer;
            }
            else
            {
                float pauseLength = this.timer - this._timerOnPause;
                // For example, pausing at 100 and resuming at 125 gives 25, which is above the
                // default 10, so those 25 seconds are dropped; a 6 second pause stays in the
                // session.
                if (pauseLength > this.maxPauseTime)
                {
                    this._totalPauseTime += pauseLength;
                }
            }
        }

        public float timer
        {
            get
            {
                return Time.realtimeSinceStartup;
            }
        }

        public int seconds
        {
            get
            {
                // The cast truncates toward zero, so 175.9 seconds reads as 175.
                return (int) (this.timer - this._totalPauseTime);
            }
        }

        public int minutes
        {
            get
            {
                return (this.seconds / 60);
            }
        }

        public int hours
        {
            get
            {
                // 0xe10 is 3600, the number of seconds in an hour, so 7300 seconds reads as 2
                // hours.
                return (this.seconds / 0xe10);
            }
        }
    }
}

namespace Vellatix.Dirt
{
    using System;
    using System.Linq;

    /// <summary>
    /// Counts the completed daily tasks whose counter is a ScoreCounterInfo. The count is
    /// recomputed from the DailyTasks module on every read, and Refresh stores nothing.
    /// </summary>
    public class CompletedTasksCounter : GameCounter
    {
        public override int count
        {
            get
            {
                DailyTasks dailyTasks = AppModules.GetInstance<DailyTasks>();
                return LinqReplacement.Count<DailyTaskInfo>(
                    LinqReplacement.Where<DailyTaskInfo>(DB.GetItems<DailyTaskInfo>(), 
                    t => (t.counterInfo is ScoreCounterInfo)), 
                    t => dailyTasks.GetTaskEntry(t).completed);
            }
        }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
        }
    }
}

namespace Vellatix.Dirt
{
    using System;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class CounterLevelData
    {
        [DBItemMetaField, NotNullField]
        public CounterLevelInfo parent;
        [DBItemMetaField, NotNullField]
        public CustomRewardData[] rewards;
        [DBItemMetaField, NotNullField]
        public LevelBonusData[] bonuses;
        [DBItemMetaField]
        public int exp;
        [DBItemMetaField]
        public int level;
        /// <summary>
        /// Each entry must implement ILockable, as the PolymorphValue attribute declares.
        /// </summary>
        [NotNullField, PolymorphValue(typeof(ILockable))]
        public DBItem[] unlockedItems;

        public override string ToString()
        {
            return ("[CounterLevelData]: " + this.level);
        }
    }

    public class CounterLevelInfo : GameCounterInfo
    {
        [NotNullField, DBItemMetaField]
        public GameCounterInfo expInfo;
        [NotNullField, DBItemMetaField]
        public CounterLevelData[] levels;
        [DBItemMetaField]
        public int maxLevel;
        [DBItemMetaField]
        public bool manualLevelUp;
    }
}

namespace Vellatix.Dirt
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Base for components that expose one integer count for a GameCounterInfo. Load refreshes with
    /// reset set to true and Reload with it set to false, and each subclass decides what reset
    /// means.
    /// </summary>
    public abstract class GameCounter : SyncComponent
    {
        private void Awake()
        {
            // The info is looked up from this component's DB binding before Init runs, so Init
            // overrides can use info.
            this.info = DBUtils.GetDBItem<GameCounterInfo>(this);
            this.Init();
        }

        public static event Action<GameCounterInfo> counterChanged;

        protected void Changed()
        {
            // Listeners are notified first, then the sync system is told that this component has
            // changes.
            CommonUtils.SafeInvoke<GameCounterInfo>(counterChanged, this.info);
            this.SyncComponentChanged();
        }

        public string GetItemKey(string key)
        {
            // Prefixes keys with the counter's DB name, so each counter keeps separate profile
            // fields.
            return ServerProfileData.GetKey(this.info.name, key);
        }

        protected virtual void Init()
        {
        }

        public override void Load(ServerProfileData data)
        {
            this.Refresh(true, data);
        }

        protected abstract void Refresh(bool reset, ServerProfileData data);

        public override void Reload(ServerProfileData data)
        {
            this.Refresh(false, data);
        }

        public GameCounterInfo info { get; private set; }

        public abstract int count { get; }
    }
}

namespace Vellatix.Dirt
{
    using System;

    public class GameCounterConstant : GameCounter
    {
        public override int count
        {
            get
            {
                // An explicit cast, so an info of another type throws InvalidCastException.
                return ((GameCounterConstantInfo) this.info).count;
            }
        }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
        }
    }
}

namespace Vellatix.Dirt
{
    using System;

    public class GameCounterConstantInfo : GameCounterInfo
    {
        [DBItemMetaField]
        public int count;
    }
}

namespace Vellatix.Dirt
{
    using System;

    [DBItemMetaClass, DBPrefab(typeof(GameCounter))]
    public class GameCounterInfo : DBItem
    {
    }
}

namespace Vellatix.Dirt
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Manager mapping each GameCounterInfo to its GameCounter component; instance casts the shared
    /// static manager to this type.
    /// </summary>
    public class GameCounters : SyncDBItemsManager<GameCounterInfo, GameCounter>
    {
        public static GameCounters instance
        {
            get
            {
                return (GameCounters) DBItemsManager<GameCounterInfo, GameCounter>.manager;
            }
        }
    }
}

namespace Vellatix.Dirt
{
    using System;
    using System.Runtime.CompilerServices;

    public static class GameCountersUtils
    {
        public static int GetCount(this GameCounterInfo info)
        {
            // Reads the live count on each call; nothing is cached.
            return info.GetCounter().count;
        }

        public static GameCounter GetCounter(this GameCounterInfo info)
        {
            return info.GetCounter<GameCounter>();
        }

        public static T GetCounter<T>(this GameCounterInfo info) where T: GameCounter
        {
            // An explicit cast, so a component of another type throws InvalidCastException.
            return (T) DBItemsManager<GameCounterInfo, GameCounter>.GetComponent(info);
        }
    }
}

namespace Vellatix.Dirt
{
    using System;

    /// <summary>
    /// Total play time: the server's stored seconds plus the seconds elapsed on the synced server
    /// clock since the last Refresh.
    /// </summary>
    public class GameTimeLengthCounter : GameCounter
    {
        /// <summary>
        /// The profile key is read as is, without the counter's name prefix.
        /// </summary>
        public string key;
        private int _syncedCount;
        private System.DateTime _syncedDateTime;
        private SyncDateTimer _timer;

        public override int count
        {
            get
            {
                return this.seconds;
            }
        }

        public int seconds
        {
            get
            {
                // For example, 500 seconds from the server and 30 seconds since the refresh read
                // as 530.
                return (this._syncedCount + ((int) SyncTime.GetElapsedSeconds(this._syncedDateTime)));
            }
        }

        public int minutes
        {
            get
            {
                return (this.seconds / 60);
            }
        }

        public int hours
        {
            get
            {
                return (this.seconds / 0xe10);
            }
        }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
            // Load and Reload both reset the baseline, so the time counted since the previous
            // refresh is replaced by the server's figure.
            this._syncedDateTime = SyncTime.serverTimer.now;
            this._syncedCount = data.GetInt32(this.key, 0);
        }
    }
}

namespace Vellatix.Dirt
{
    using System;

    public class LevelBonusCounter : GameCounter
    {
        public new LevelBonusCounterInfo info
        {
            get
            {
                return (LevelBonusCounterInfo) base.info;
            }
        }

        public override int count
        {
            get
            {
                // The target counter's current count is used as a level. With baseValue 3, levels
                // [0, 5, 10] and the target at 7, the level clamps to index 2 and the count reads
                // 13.
                return this.info.GetLevelValue(this.info.target.GetCount());
            }
        }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
        }
    }
}

namespace Vellatix.Dirt
{
    using Vellatix.NGUI;
    using System;
    using UnityEngine;

    [DBSprite, DBText("ValueFormat"), DBTextureInfo, DBText("Title")]
    public class LevelBonusCounterInfo : GameCounterInfo
    {
        [NotNullField, DBItemMetaField]
        public GameCounterInfo target;
        [DBItemMetaField]
        public int baseValue;
        [NotNullField, DBItemMetaField]
        public int[] levels;
        [NotNullField]
        public bool[] importantLevels;
        public int index = 0;

        public int GetLevelBonus(int level)
        {
            // The level is clamped to the table, so a level below 0 uses the first entry and one
            // past the end uses the last; an empty table gives 0.
            return ((this.levels.Length <= 0) ? 0 : this.levels[Mathf.Clamp(level, 0, this.levels.Length - 1)]);
        }

        public int GetLevelValue(int level)
        {
            return (this.baseValue + this.GetLevelBonus(level));
        }
    }

    [Serializable]
    public class LevelBonusData
    {
        [NotNullField, DBItemMetaField]
        public LevelBonusCounterInfo item;
        public bool important;
        [DBItemMetaField]
        public int value;
    }

    public class LocalCounterInfo : GameCounterInfo
    {
        public bool isImportantToSync = true;
    }
}

namespace Vellatix.Dirt
{
    using Vellatix.Json;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Counter changed on the client. _count is the live value and _syncedCount is the last value
    /// read from the profile, and both are kept in SafeInt32.
    /// </summary>
    public class LocalGameCounter : GameCounter
    {
        private SafeInt32 _count = new SafeInt32();
        private SafeInt32 _syncedCount = new SafeInt32();

        public void AddCount(int delta)
        {
            this.SetCount(this.count + delta);
        }

        public override bool HasChanges()
        {
            // Changes exist only when the two values differ and the counter is neither read-only
            // nor always reset, so those two kinds never ask to be saved.
            return ((this.syncedCount != this.count) && (!this.readOnly && !this.alwaysReset));
        }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
            // The synced value updates on every refresh, but the live value is overwritten only on
            // Load or for alwaysReset counters, so unsaved local progress survives a Reload.
            this._syncedCount.value = this.LoadSyncedCount(data);
            if (reset || this.alwaysReset)
            {
                this._count.value = this.syncedCount;
            }
        }

        protected int LoadSyncedCount(ServerProfileData data)
        {
            return data.GetInt32(base.GetItemKey("count"), 0);
        }

        public void SetCount(int newCount)
        {
            // Ignored before the component has loaded and when the value is unchanged, so Changed
            // fires only on a real change; AddCount(0) does nothing.
            if (base.loaded && (this.count != newCount))
            {
                this._count.value = newCount;
                base.Changed();
            }
        }

        public override void SaveChanges(IDictionary<string, object> jsonObject)
        {
            JsonBaseUtils.Set(jsonObject, "progress", this.count);
        }

        public new LocalCounterInfo info
        {
            get
            {
                return (LocalCounterInfo) base.info;
            }
        }

        public virtual bool readOnly
        {
            get
            {
                return false;
            }
        }

        public virtual bool alwaysReset
        {
            get
            {
                return false;
            }
        }

        public override int count
        {
            get
            {
                return this._count.value;
            }
        }

        public int syncedCount
        {
            get
            {
                return this._syncedCount.value;
            }
        }

        public override bool isImportantToSync
        {
            get
            {
                return this.info.isImportantToSync;
            }
        }
    }
}

namespace Vellatix.Dirt
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Count that refills to max once refreshCooldown seconds have passed after its refresh time,
    /// with a separate usageCooldown between uses. All timestamps and the stored value come from
    /// profile data.
    /// </summary>
    public class RefreshableGameCounter : GameCounter
    {
        private System.DateTime _lastUseDateTime;
        private System.DateTime _refreshDateTime;
        private int _lastUseValue;

        protected override void Refresh(bool reset, ServerProfileData data)
        {
            this._lastUseDateTime = data.GetDateTime(base.GetItemKey("lastUsage"), new System.DateTime());
            this._lastUseValue = data.GetInt32(base.GetItemKey("count"), 0);
            this._refreshDateTime = data.GetDateTime(base.GetItemKey("refreshTime"), new System.DateTime());
        }

        public new RefreshableGameCounterInfo info
        {
            get
            {
                return (RefreshableGameCounterInfo) base.info;
            }
        }

        public int max
        {
            get
            {
                // A customMax counter overrides the fixed max and is read live.
                return ((this.info.customMax != null) ? this.info.customMax.GetCount() : this.info.max);
            }
        }

        public float lastRefreshElapsedSeconds
        {
            get
            {
                return SyncTime.GetElapsedSeconds(this._refreshDateTime);
            }
        }

        public float lastUsageElapsedSeconds
        {
            get
            {
                return SyncTime.GetElapsedSeconds(this._lastUseDateTime);
            }
        }

        public bool refreshed
        {
            get
            {
                return (this.lastRefreshElapsedSeconds >= this.info.refreshCooldown);
            }
        }

        public bool empty
        {
            get
            {
                return (this.count <= 0);
            }
        }

        public override int count
        {
            get
            {
                // For example, with max 5 and a stored 2, the count is 2 before the refresh
                // cooldown passes and 5 after it.
                return (this.refreshed ? this.max : this._lastUseValue);
            }
        }

        public float secondsToNextAttempt
        {
            get
            {
                // When the counter is empty the wait is for the refresh; otherwise it is the usage
                // cooldown since last use. With usageCooldown 30 and a use 10 seconds ago the wait
                // is 20, and negative results clamp to 0.
                return Mathf.Max(0f, (this.empty ? (this.info.refreshCooldown - this.lastRefreshElapsedSeconds) : (this.info.usageCooldown - this.lastUsageElapsedSeconds)));
            }
        }
    }

    [DBPrefab(typeof(RefreshableGameCounter))]
    public class RefreshableGameCounterInfo : GameCounterInfo
    {
        [DBItemMetaField]
        public GameCounterInfo customMax;
        [DBItemMetaField]
        public int max;
        [DBItemMetaField]
        public float usageCooldown;
        [DBItemMetaField]
        public float refreshCooldown;
    }
}

namespace Vellatix.Dirt
{
    using System;

    /// <summary>
    /// Count held by the server and reread on both Load and Reload; nothing is kept locally between
    /// refreshes.
    /// </summary>
    public class ScoreCounter : GameCounter
    {
        private SafeInt32 _count = new SafeInt32();

        protected override void Refresh(bool reset, ServerProfileData data)
        {
            this._count.value = data.GetInt32(base.GetItemKey("count"), 0);
        }

        public override int count
        {
            get
            {
                return this._count.value;
            }
        }
    }
}

namespace Vellatix.Dirt
{
    using System;

    /// <summary>
    /// Score counter type that is also a rewardable, lockable and unique item; its interface
    /// members return its own fields and DB name.
    /// </summary>
    [DBPrefab(typeof(ScoreCounter))]
    public class ScoreCounterInfo : GameCounterInfo, IRewardableItem, ILockable, IUnique
    {
        [NotNullField, DBItemMetaField]
        public ItemQuality quality;
        [NotNullField, DBItemMetaField]
        public RewardItemType type;

        ItemQuality IRewardableItem.quality
        {
            get
            {
                return this.quality;
            }
        }

        RewardItemType IRewardableItem.type
        {
            get
            {
                return this.type;
            }
        }

        ItemLockData[] ILockable.lockItems
        {
            get
            {
                // Has no lock requirements.
                return ArrayUtils.EmptyArray<ItemLockData>();
            }
        }

        string IUnique.name
        {
            get
            {
                return base.name;
            }
        }
    }
}
