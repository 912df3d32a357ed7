/*
 * Builds merged summaries of rewards for display. Plain items are merged by reference, with their
 * min and max counts summed. Bike-part rewards are merged by the lowest-index rarity found
 * anywhere in their reward group tree. The recursive helpers walk RewardGroupInfo items to flatten
 * that tree or to test it for a type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RewardDescription
    {
        public RewardItemDescription[] items;
        public BikePartRarityDescription[] bikePartRarities;
    }

    public static class RewardDescriptionUtils
    {
        public static void AddRewardItemDescription(List<RewardItemDescription> items, DBItem rewardItem, int minCount, int maxCount)
        {
            // The lookup is by reference, so repeated rewards build up in one entry; e.g. two
            // 50-coin rewards give min 100 and max 100.
            var item = items.FirstOrDefault(i => i.rewardItem == rewardItem);
            if(item == null)
            {
                item = new RewardItemDescription() {
                    rewardItem = rewardItem,
                };
                items.Add(item);
            }
            item.minCount += minCount;
            item.maxCount += maxCount;
        }
        public static void AddBikePartDescription(List<BikePartRarityDescription> items, DBItem item, int count)
        {
            var rewardItem = GetBikePartRewardInfo(item);
            var containedItem = items.FirstOrDefault(i => i.bikePartRewardInfo == rewardItem);
            if(containedItem == null)
            {
                containedItem= new BikePartRarityDescription() {
                    bikePartRewardInfo = rewardItem,
                };
                items.Add(containedItem);
            }
            containedItem.count += count;
        }
        public static BikePartRewardInfo GetBikePartRewardInfo(DBItem item)
        {
            var allRewards = new List<DBItem>();
            GetAllRewards(allRewards, item);
            // Flattens the group tree and keeps the bike-part reward whose rarity has the smallest
            // index, so a group spanning several rarities is counted under the lowest one.
            return allRewards.SelectOfType<BikePartRewardInfo>().MinElementOrDefault(i => i.rarityInfo.index);
        }
        public static bool IsRewardOfType<T>(DBItem item)
        {
            if(item is T)
            {
                return true;
            }
            var rewardGroup = item as RewardGroupInfo;
            if(rewardGroup != null)
            {
                // True if any entry at any depth of the group is of type T.
                return rewardGroup.items.Any(IsRewardOfType<T>);
            }
            return false;
        }
        private static bool IsRewardOfType<T>(RewardGroupItemData item)
        {
            return IsRewardOfType<T>(item.item);
        }
        public static void GetAllRewards(List<DBItem> list, DBItem item)
        {
            var rewardGroup = item as RewardGroupInfo;
            // Leaves are added depth first; groups themselves never enter the list.
            if(rewardGroup == null)
            {
                list.Add(item);
            }
            else
            {
                foreach(var subItem in rewardGroup.items)
                {
                    GetAllRewards(list, subItem.item);
                }
            }
        }
    }
}
