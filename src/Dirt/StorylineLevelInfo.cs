/*
 * Database definitions for a storyline level and a level pack. A level carries its place in the
 * pack and stage, its scene, bike limits, price, lock items, rewards and points per place. A pack
 * carries its scene, bikes, ordered stages and levels, and min and max ghost time scale and
 * distance. Explicit interface members forward these fields, and GetEntry and GetModule reach the
 * runtime entries through the Storyline module.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class StorylineLevelInfo : DBItem, IPlayableInfo, IPriceable, ILockable, ICompletable, IRewardableSource, ICurrencyRewardableSource, IUnique
    {
        /// <summary>
        /// The level entry compares index with its pack's current level index to decide whether
        /// this level is completed or current.
        /// </summary>
        [DBItemMetaField, Header("Auto")]
        public int index;
        [DBItemMetaField, Header("Auto")]
        public int localIndex;
        [DBItemMetaField]
        public int minBikePower;
        [DBItemMetaField, NotNullField]
        public BikeInfo[] freeBikes;
        [DBItemMetaField]
        public bool localRide;
        [DBItemMetaField]
        public string track;
        [DBItemMetaField, NotNullField, Header("Auto")]
        public StorylineStageInfo stageInfo;
        [DBItemMetaField, NotNullField, Header("Auto")]
        public StorylineLevelPackInfo packInfo;
        [DBItemMetaField, NotNullField, Header("Auto")]
        public RideSceneInfo sceneInfo;
        [DBItemMetaField]
        public int profileLevelToPlay;

        [DBItemMetaField, NotNullField, Header("Auto")]
        public ItemLockData[] lockItems;
        [DBItemMetaField, NotNullField]
        public PaymentData price;
        [DBItemMetaField, NotNullField]
        public CustomRewardData[] rewardItems;
        [DBItemMetaField, NotNullField]
        public CurrencyRewardData[] rewardCurrencies;
        [DBItemMetaField, NotNullField]
        public CurrencyRewardData[] rewardCurrenciesPerPlace;
        [DBItemMetaField, NotNullField]
        public int[] pointsPerPlace;
        /// <summary>
        /// The points a completed level reports, and the value IPlayableScoreEntry.pointsToComplete
        /// returns.
        /// </summary>
        [DBItemMetaField]
        public int pointsToComplete;

        /// <summary>
        /// prev and next are plain fields, not meta fields; StorylineLevelEntry.Initialize turns
        /// them into entry links.
        /// </summary>
        [Header("Auto")]
        public StorylineLevelInfo prev;
        [Header("Auto")]
        public StorylineLevelInfo next;

        ItemLockData[] ILockable.lockItems {
            get {
                return lockItems;
            }
        }

        CurrencyRewardData[] ICurrencyRewardableSource.rewardCurrencies {
            get {
                return rewardCurrencies;
            }
        }

        PaymentData IPriceable.price {
            get {
                return price;
            }
        }

        CustomRewardData[] IRewardableSource.rewardItems {
            get {
                return rewardItems;
            }
        }

        ICompletableEntry ICompletable.GetEntry ()
        {
            // Resolves to the StorylineLevelEntry registered for this level in the Storyline
            // module.
            return AppModules.GetInstance<Storyline>().GetItemEntry(this);
        }

        IPlayableModuleBase IPlayableInfo.GetModule()
        {
            return AppModules.GetInstance<Storyline>();
        }

        /// <summary>
        /// IUnique.name is the DBItem name.
        /// </summary>
        string IUnique.name {
            get {
                return base.name;
            }
        }
    }

    [DBText("UnlockTitle")]
    public class StorylineLevelPackInfo : DBItem, ICompletable, ILockable, IUnique
    {
        [DBItemMetaField, NotNullField, UniqueValueField]
        public RideSceneInfo sceneInfo;
        /// <summary>
        /// prev is a meta field set as data, while next, index and stages sit under the Auto
        /// header.
        /// </summary>
        [DBItemMetaField]
        public StorylineLevelPackInfo prev;
        [DBItemMetaField, NotNullField]
        public BikeInfo[] bikes;
        [DBItemMetaField, Header("Auto")]
        public StorylineLevelPackInfo next;
        [DBItemMetaField, Header("Auto")]
        public int index;
        [DBItemMetaField, Header("Auto")]
        public StorylineStageInfo[] stages;

        /// <summary>
        /// The ghost scale and distance ranges are plain serialized fields without DBItemMetaField.
        /// </summary>
        public float minGhostTimeScale;
        public float minGhostDistance;
        public float maxGhostTimeScale;
        public float maxGhostDistance;

        [DBItemMetaField, NotNullField]
        public ItemLockData[] lockItems;
        [DBItemMetaField, NotNullField]
        public StorylineLevelInfo[] levels;

        ItemLockData[] ILockable.lockItems
        {
            get
            {
                return lockItems;
            }
        }

        ICompletableEntry ICompletable.GetEntry() 
        {
            // Returns the pack entry, which serves as the ICompletableEntry for a pack.
            return AppModules.GetInstance<Storyline>().GetPackEntry(this);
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
