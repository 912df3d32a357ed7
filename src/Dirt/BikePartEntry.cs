/*
 * Holds the profile state of one bike part. The constructor builds one slot entry per upgrade
 * item, each paired with its inventory entry, and marks for each bike upgrade whether this part's
 * index reaches it. Reload works out the upgraded flag and a slot bitmask from the part type
 * entry's current level and mask, then reloads every slot. Each slot reads that mask back through
 * IsSlotUpgraded, so upgraded, slotsMask and each slot's installed flag only hold values after
 * Reload has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix.Dirt
{
  public class BikePartEntry : DBItemEntry<BikePartInfo>, IUpgradableEntry
  {
    public readonly BikePartTypeEntry  partTypeEntry;
    public readonly BikePartRequiredUpgrade[] requiredUpgrades;
    readonly BikePartSlotEntry[]       _slots;

    bool _upgraded;
    int  _slotsMask;

    public BikePartEntry(BikePartInfo info, BikePartTypeEntry partTypeEntry)
      : base(info)
    {
      this.partTypeEntry = partTypeEntry;

      ProfileInventory inventory = AppModules.GetInstance <ProfileInventory>();
      // Incremented inside the selector, so slots get indexes 0, 1, 2… in upgradeItems order. This
      // is the same index BikePartSlotEntry uses to look up slotsData.
      int slotIndex = 0;
      _slots = info.upgradeItems.SelectArray(i =>
      {
        var slotItem = new UpgradeSlotItem(info, slotIndex++, i.item, i.count);
        var itemEntry = inventory.GetInventoryItemEntry(i.item);
        return new BikePartSlotEntry(this, slotItem, itemEntry);
      });

      // An upgrade is required when its index is at most this part's index. A part with index 2
      // requires upgrades 0, 1 and 2 but not 3.
      this.requiredUpgrades = BikeInfoUtils.GetUpgrades(info.bike).SelectArray(i => new BikePartRequiredUpgrade()
      {
        upgradeInfo = i,
        isRequired = info.index >= i.index
      });
    }

    public BikePartSlotEntry[] slots
    {
      get { return _slots; }
    }

    public int installedMaterials
    {
      get
      {
        // Adds the targetCount of each installed slot; uninstalled slots add 0.
        return _slots.Sum(s => s.installed ? s.info.targetCount : 0);
      }
    }

    public int slotsMask
    {
      get { return _slotsMask; }
    }

    public bool isCurrentPart
    {
      get { return partTypeEntry.currentLevel == info.index; }
    }

    IUpgradable IUpgradableEntry.info
    {
      get { return info; }
    }

    public bool upgraded
    {
      get { return _upgraded; }
    }

    UpgradeSlotEntry[] IUpgradableEntry.slots
    {
      get { return _slots; }
    }

    public IEnumerable<BikePartSlotEntry> GetSlotsByMask(int mask)
    {
      foreach (BikePartSlotEntry slot in slots)
      {
        if (IsSlotUpgraded(slot, mask))
          yield return slot;
      }
    }

    public bool IsSlotUpgraded(BikePartSlotEntry slotEntry, int mask)
    {
      // Tests whether the flag for the slot's index is set in mask.
      return mask.IsFlag(slotEntry.info.slotIndex.IndexToFlag());
    }

    public void Reload(ServerProfileData data)
    {
      // If currentLevel is 3, parts 0-2 count as upgraded and get a full mask. Part 3 is the
      // current part and uses the type's currentMask. Parts 4 and above get 0, unless they are
      // free upgrades.
      _upgraded = partTypeEntry.currentLevel > info.index || info.IsFreeUpgrade();
      if (_upgraded)
        _slotsMask = int.MaxValue;
      else if (isCurrentPart)
        _slotsMask = partTypeEntry.currentMask;
      else
        _slotsMask = 0;

      // Must come after _slotsMask is set, because each slot computes installed from it.
      _slots.ForEach(s => s.Reload(data));
    }
  }
}
