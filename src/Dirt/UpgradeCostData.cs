/*
 * One upgrade cost: an inventory item and how many of it are needed.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
   [Serializable]
   public class UpgradeCostData
   {
      [NotNullField, DBItemMetaField]
      public InventoryItemInfo item;
      [DBItemMetaField]
      public int count;
   }
}
