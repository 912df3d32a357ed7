/*
 * Database definition of an inventory item: its reward type, quality, required count, limit flag,
 * power, lock requirements and exchange rewards. The explicit interface members expose these same
 * fields to the reward, lock and uniqueness contracts.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
   [DBTextureInfo]
   public class InventoryItemInfo : DBItem, IRewardableItem, ILockable, IUnique
   {
      [NotNullField, DBItemMetaField]
      public RewardItemType type;
      [NotNullField, DBItemMetaField]
      public ItemQuality quality;
      [DBItemMetaField]
      public int gameRequiredCount;
      [DBItemMetaField]
      public bool hasLimit;
      /// <summary>
      /// Range limits the inspector slider to 0 through 1; the default is the midpoint.
      /// </summary>
      [Range(0, 1), DBItemMetaField]
      public float power = 0.5f;
      [DBItemMetaField, NotNullField]
      public ItemLockData[] lockItems;
      [DBItemMetaField, NotNullField]
      public CurrencyRewardData[] exchangeRewards;

      ItemQuality IRewardableItem.quality {
         get { return quality; }
      }

      RewardItemType IRewardableItem.type {
         get { return type; }
      }

      ItemLockData[] ILockable.lockItems {
         get { return lockItems; }
      }

      /// <summary>
      /// Returns the database item's own name as the unique name.
      /// </summary>
      string IUnique.name {
         get { return base.name; }
      }
   }
}
