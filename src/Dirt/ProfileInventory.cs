/*
 * Keeps the player's inventory. At Awake it builds one entry per database inventory item along
 * with every source that can reward that item. Reload refreshes the counts from server profile
 * data and rebuilds the list of owned items. Upgrade and material-install requests go to the game
 * server one at a time: the shared itemUpgrading flag blocks a second request until the server
 * callback clears it, and static events then report the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
   public class ProfileInventory : MonoBehaviour, IProfileLoader
   {
      public GameServerCommandInfo upgradeItemCommand;
      public GameServerCommandInfo installMaterialsCommand;

      private readonly Dictionary<string, UpgradeSlotItem> _upgradeSlotsByName =
         new Dictionary<string, UpgradeSlotItem>();

      /// <summary>
      /// One entry per item, created once in Initialize and reused across every reload.
      /// </summary>
      private readonly Dictionary<InventoryItemInfo, InventoryItemEntry> _inventoryEntries =
         new Dictionary<InventoryItemInfo, InventoryItemEntry>();

      /// <summary>
      /// Entries with a positive count, rebuilt on each Reload.
      /// </summary>
      private readonly List<InventoryItemEntry> _currentInventory = new List<InventoryItemEntry>();

      public static event Action someSlotUpgrdaded;
      public static event Action<IUpgradable> itemUpgraded;
      public static event Action<IUpgradable> itemUpgradeFailed;
      /// <summary>
      /// True from sending an upgrade or install command until its callback runs, and it blocks
      /// both kinds of request.
      /// </summary>
      public bool itemUpgrading { get; private set; }

      public System.Collections.Generic.List<InventoryItemEntry> inventory {
         // The same list object is returned each time.
         get { return _currentInventory; }
      }

      public System.Collections.Generic.IEnumerable<UpgradeSlotItem> upgradeSlotItems {
         get { return _upgradeSlotsByName.Values; }
      }
      private void Awake()
      {
         Initialize();
      }

      private void Initialize()
      {
         // Dictionary.Add throws on a duplicate, so each item must appear in the database only
         // once.
         foreach (var item in DB.GetItems<InventoryItemInfo>())
         {
            // ToArray runs the lazy link query now, so the links reflect the database as it stands
            // at startup.
            var links = CreateLinks(item).ToArray();
            _inventoryEntries.Add(item, new InventoryItemEntry(item, links));
         }
      }

      public void Reload(bool reset, ServerProfileData data)
      {
         // Every entry reloads, including those at zero, before the owned list is filtered.
         _inventoryEntries.Values.ForEach(e => e.Reload(data));
         _currentInventory.SetItems(_inventoryEntries.Values.Where(i => i.count > 0));
      }

      public InventoryItemEntry GetInventoryItemEntry(InventoryItemInfo item)
      {
         return _inventoryEntries.GetValue(item);
      }

      public static bool ContainsRewardItem(System.Collections.Generic.IEnumerable<CustomRewardData> rewardItems, InventoryItemInfo item)
      {
         // An empty reward sequence yields false.
         return rewardItems.Any(r => r.item == item);
      }

      private System.Collections.Generic.IEnumerable<InventoryItemLink> CreateLinks(InventoryItemInfo item)
      {
         // Builds one lazy sequence by concatenating sources in order: storyline levels, grind
         // points, bike slots, markets and cases.
         var result = Enumerable.Empty<InventoryItemLink>();
         var storylineItems = DB.GetItems<StorylineLevelInfo>();
         result = result.Concat(from i in storylineItems where ContainsRewardItem(i.rewardItems, item) select new InventoryItemStorylineLevelLink(item, i));

         var grindPoints = DB.GetItems<GrindPointInfo>();
         result = result.Concat(from i in grindPoints where ContainsRewardItem(i.rewardItems, item) select new InventoryItemGrindPointLink(item, i));

         var bikeLevels = DB.GetItems<BikePointSlotInfo>();
         // A bike slot gives one link if any of its levels rewards the item.
         result = result.Concat(from i in bikeLevels where i.levels.Any(l => ContainsRewardItem(l.rewardItems, item)) select new InventoryItemLinkBikePointSlot(item, i));

         var markets = DB.GetItems<MarketInfo>();
         // Market group slots are cast to CustomRewardData, and Cast throws if any slot is not
         // one.
         result = result.Concat(from i in markets  where ContainsRewardItem(i.slots.SelectMany(s => s.groupInfo.slots).Cast<CustomRewardData>(), item) select new InventoryItemMarketLink(item, i));

         var cases = DB.GetItems<CaseInfo>();
         result = result.Concat(from i in cases where ContainsRewardItem(i.rewards.SelectMany(r => r.rewardsInfo.slots).Cast<CustomRewardData>(), item) select new InventoryItemCaseLink(item, i));
         return result;
      }

      public UnityEngine.Coroutine UpgradeItem(IUpgradable item, bool useLoadingScreen)
      {
         // Overlapping requests are rejected with a null coroutine, so callers must handle null.
         if (itemUpgrading)
         {
            Debug.LogWarning("Some item already in prorcess");
            return null;
         }
         itemUpgrading = true;
         var cmd = GameServer.instance.CreateCommand(upgradeItemCommand);
         cmd.SetLoadingScreenFlag(useLoadingScreen);

         // The server identifies the upgradable by its name.
         cmd.data.Set("item", item.name);
         cmd.callback = () =>
         {
            // The flag is cleared before the events fire, so handlers can start another request.
            itemUpgrading = false;
            // Success is judged from the item's upgraded state at the moment the callback runs.
            if (item.IsUpgraded()) itemUpgraded.SafeInvoke(item);
            else itemUpgradeFailed.SafeInvoke(item);
         };
         return cmd.start();
      }

      public UnityEngine.Coroutine InstallMaterial(BikePartSlotEntry slotEntry)
      {
         if (itemUpgrading)
         {
            Debug.LogWarning("Some item already in prorcess");
            return null;
         }
         itemUpgrading = true;
         var cmd = GameServer.instance.CreateCommand(installMaterialsCommand);

         cmd.data.Set("item", slotEntry.info.target.name);
         // The slot index selects which of the target's slots receives the material.
         cmd.data.Set("slotIndex", slotEntry.info.slotIndex);
         cmd.callback = () =>
         {
            itemUpgrading = false;
            // No event fires if the slot is still not installed.
            if (slotEntry.installed)
            {
               someSlotUpgrdaded.SafeInvoke();
            }
         };
         return cmd.start();
      }

      public static bool BikeHasLink(BikeInfo bike, DBItem inventoryItem)
      {
         // A bike that is not upgraded never has links.
         if (bike.IsNonUpgraded()) return false;
         var profileBikes = AppModules.GetInstance<ProfileBikes>();
         var entry = profileBikes.GetBikeEntry(bike);
         foreach (var bikePartTypeEntry in entry.partTypes)
         {
            // Only the next part of each part type is checked, looking for a slot that is still
            // empty and needs this item.
            var partEntry = bikePartTypeEntry.nextPartEntry;
            if (partEntry != null && partEntry.slots.Any(s => !s.installed && s.info.inventoryItem == inventoryItem))
            {
               return true;
            }
         }
         return false;
      }

      string IProfileLoader.name {
         get { return name; }
      }
   }
}
