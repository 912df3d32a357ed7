/*
 * Decodes reward payloads from server command results and turns them into popups, opened-item
 * events and display summaries. A successful command's "reward" child holds a list of reward
 * items. Each item is sent by its type string to a blueprint, bike-part or currency factory, and
 * unknown types are logged and dropped. RewardGroupInfo forms a tree of rewardable items that the
 * description helpers flatten. The component registers itself as the static instance in Awake, so
 * calls through Rewards.instance need it to have woken first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Vellatix.Server;
using Vellatix.Json;
using SimpleJson;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Merged count range for one reward item, filled in by RewardDescriptionUtils and exposed
    /// read-only through the interface.
    /// </summary>
    public class RewardItemDescription : IRewardItemDescription
    {
        public DBItem rewardItem;
        public int minCount;
        public int maxCount;

        DBItem IRewardItemDescription.rewardItem {
            get { return rewardItem; }
        }

        int IRewardItemDescription.minCount {
            get { return minCount; }
        }

        int IRewardItemDescription.maxCount {
            get { return maxCount; }
        }
    }

    /// <summary>
    /// Reward node whose entries may themselves be groups; it reports no quality and an empty lock
    /// list.
    /// </summary>
    public class RewardGroupInfo : DBItem, IRewardableItem, IUnique
    {
        [NotNullField]
        [NotEmptyFiled]
        [DBItemMetaField]
        public RewardGroupItemData[] items;

        [NotNullField]
        [DBItemMetaField]
        public RewardItemType type;

        [NotNullField]
        public ItemColorInfo itemColorInfo;

        RewardItemType IRewardableItem.type {
            get { return type; }
        }

        ItemColorInfo IRewardableItem.itemColorInfo {
            get { return itemColorInfo; }
        }

        ItemQuality IRewardableItem.quality { get { return null; } }
        ItemLockData[] ILockable.lockItems { get { return ArrayUtils.EmptyArray<ItemLockData>(); } }
        string IUnique.name {
            get { return base.name; }
        }
    }

    [Serializable]
    public class RewardGroupItemData
    {
        [NotNullField]
        [DBItemMetaField]
        [PolymorphValue(typeof(IRewardableItem))]
        public DBItem item;

        /// <summary>
        /// Stored as an int, unlike the float probability in RacePlaceRewardData.
        /// </summary>
        [DBItemMetaField]
        public int probability;
    }

    public class Rewards : MonoBehaviour
    {
        public enum RewardItemType
        {
            Blueprint,
            BikePart,
            Currency,
        }

        /// <summary>
        /// Set in Awake; the last Rewards component to wake replaces any earlier one.
        /// </summary>
        public static Rewards instance { get; private set; }

        [NotNullField]
        public GUIPopupInfo rewardPopup;

        public static event Action<RewardItemData> itemOpened;

        private void Awake()
        {
            instance = this;
        }

        public void OpenRewardPopup(RewardData rewardData)
        {
            GUIPopups.instance.Show(rewardPopup, ShowOptions.Force, rewardData);
        }

        public void OpenRewardItem(RewardItemData itemData)
        {
            // The opened flag means itemOpened fires at most once per item, however often this is
            // called.
            if(!itemData.opened)
            {
                itemData.opened = true;
                itemOpened.SafeInvoke(itemData);
            }
        }

        public void ShowRewardDataFromCommand(ServerCommand command)
        {
            var commandRewardData = GetCommandRewardData(command);
            // No popup is shown for failed commands or for rewards with no decoded items.
            if(commandRewardData != null && commandRewardData.items.Any())
            {
                OpenRewardPopup(commandRewardData);
            }
        }

        public static RewardData GetCommandRewardData(ServerCommand command)
        {
            if(ServerCommandUtils.GetResultFlag(command))
            {
                return DecodeRewardData(command.result.GetChildOrCreate("reward"));
            }
            return null;
        }

        public static RewardData DecodeRewardData(IDictionary<string, object> data)
        {
            var rewardData = new RewardData();
            var items = data.GetChildren<IDictionary<string, object>>("rewardItems")
                            .SelectNotNull(ParseRewardItemData).ToArray();
            // Each item gets a back-reference to the RewardData that holds it.
            items.ForEach(r => r.parent = rewardData);
            rewardData.items = items;
            return rewardData;
        }

        public static RewardItemData ParseRewardItemData(IDictionary<string, object> jsonObject)
        {
            var rewardItemTypeString = jsonObject.GetString("rewardItemType", string.Empty);
            var type = EnumUtils.EnumFromName<RewardItemType>(rewardItemTypeString, true);
            switch(type)
            {
                case RewardItemType.BikePart:
                    return CreateBikePartReward(jsonObject);
                case RewardItemType.Currency:
                    return CreateCurrencyReward(jsonObject);
                case RewardItemType.Blueprint:
                    return CreateBlueprintReward(jsonObject);
            }
            // Reached for type strings that match none of the cases above; DecodeRewardData
            // discards the null.
            Debug.LogWarning("Unkown reward type: \"{0}\"".FormatString(rewardItemTypeString));
            return null;
        }
        public static RewardItemBlueprintData CreateBlueprintReward(IDictionary<string, object> jsonObject)
        {
            return new RewardItemBlueprintData(jsonObject.GetDBItem<BikeBlueprintInfo>("item"), jsonObject.GetInt32("count"));
        }
        public static RewardItemBikePartData CreateBikePartReward(IDictionary<string, object> jsonObject)
        {
            // A bike part is decoded from its nested "bikePart" object, not from item and count
            // fields.
            var bikePartData = JsonCodingUtils.CreateDecoding<BikePartData>(jsonObject.GetChildOrCreate("bikePart"));
            return new RewardItemBikePartData(bikePartData);
        }
        public static RewardItemCurrencyData CreateCurrencyReward(IDictionary<string, object> jsonObject)
        {
            return new RewardItemCurrencyData(jsonObject.GetDBItem<GameCurrencyInfo>("item"), jsonObject.GetInt32("count"));
        }

        public static RewardDescription CreateDescription(RewardData rewardData)
        {
            var description = new RewardDescription();
            var items = new List<RewardItemDescription>();
            var bikeParts = new List<BikePartRarityDescription>();
            // Bike-part rewards, including groups that hold a bike part at any depth, are grouped
            // by rarity. Every other reward is summed per item, with both min and max equal to the
            // granted count.
            foreach(var rewardItem in rewardData.items)
            {
                var item = rewardItem.rewardInfo;
                var count = rewardItem.count;
                if(RewardDescriptionUtils.IsRewardOfType<BikePartRewardInfo>(item))
                {
                    RewardDescriptionUtils.AddBikePartDescription(bikeParts, item, count);
                }
                else
                {
                    RewardDescriptionUtils.AddRewardItemDescription(items, item, count, count);
                }
            }
            description.items = items.ToArray();
            description.bikePartRarities = bikeParts.ToArray();
            return description;
        }
    }
}
