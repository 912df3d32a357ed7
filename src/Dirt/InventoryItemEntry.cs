/*
 * Holds the player's current and lifetime counts for one inventory item, plus every link through
 * which the item can be obtained.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
   public class InventoryItemEntry : DBItemEntry<InventoryItemInfo>
   {
      public int count;
      public int totalCount;
      public readonly InventoryItemLink[] links;

      public InventoryItemEntry(InventoryItemInfo info, InventoryItemLink[] links) : base(info)
      {
         this.links = links;
      }

      public void Reload(ServerProfileData data)
      {
         count = data.GetInt32(GetItemKey("count"));
         // totalCount never drops below count; e.g. count 5 with a stored total of 3 gives 5.
         totalCount = Mathf.Max(count, data.GetInt32(GetItemKey("totalCount")));
      }
   }
}
