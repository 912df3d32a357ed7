/*
 * Extension helpers that read bike catalogue data from the DB and cache it per bike. Upgrades,
 * parts and styles for a bike are each filtered from DB.GetItems by bike (upgrades and parts also
 * by enabled), sorted by index, and stored in a static dictionary the first time they are asked
 * for. Nothing in this class clears these caches or _bikes, so later reads keep returning the
 * first result. The default and profile selectors pick from those sorted arrays with IsFreeUpgrade
 * and IsUpgraded. The class also loads a bike's Bike component and places it under a parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix.Dirt
{
  public static class BikeInfoUtils
  {
    readonly static Dictionary<BikeInfo, BikeUpgradeInfo[]> _bikeUpgrades = new Dictionary<BikeInfo, BikeUpgradeInfo[]>();
    readonly static Dictionary<BikeInfo, BikePartInfo[]> _bikeParts = new Dictionary<BikeInfo, BikePartInfo[]>();
    readonly static Dictionary<BikeInfo, BikeStyleInfo[]> _bikeStyles = new Dictionary<BikeInfo, BikeStyleInfo[]>();

    /// <summary>
    /// Null means the enabled-bike list has not been built yet; sortedBikes fills it once.
    /// </summary>
    static BikeInfo[] _bikes;

    public static BikeInfo[] sortedBikes
    {
      get
      {
        if (_bikes == null)
        {
          ReadOnlyCollection<BikeInfo> bikes = DB.GetItems<BikeInfo>();
          _bikes = bikes.Where(b => b.enabled).ToArraySorted(b => b.index);
        }

        return _bikes;
      }
    }

    /// <summary>
    /// First enabled bike in index order.
    /// </summary>
    public static BikeInfo defaultBike
    {
      get
      {
        // Returns null when no bike is enabled.
        return sortedBikes.FirstOrDefault();
      }
    }

    public static BikeUpgradeInfo[] GetUpgrades(this BikeInfo bikeInfo)
    {
      // A null result here is treated as not cached yet. A cached empty array is non-null, so it
      // is returned as is and not rebuilt.
      BikeUpgradeInfo[] upgrades = _bikeUpgrades.GetValue(bikeInfo);
      if (upgrades == null)
      {
        upgrades = DB.GetItems<BikeUpgradeInfo>().Where(p => p.enabled && p.bike == bikeInfo).ToArraySorted(p => p.index);
        _bikeUpgrades.Add(bikeInfo, upgrades);
      }

      return upgrades;
    }
    
    public static BikeUpgradeInfo GetDefaultUpgrade(this BikeInfo bikeInfo)
    {
      // Upgrades are sorted by index, so this is the highest-index free upgrade; Last throws if
      // none is free.
      return bikeInfo.GetUpgrades().Last(p => p.IsFreeUpgrade());
    }

    public static BikeUpgradeInfo GetProfileUprade(this BikeInfo bikeInfo)
    {
      // Picks the highest-index upgrade the profile has, and throws if there is none.
      return bikeInfo.GetUpgrades().Last(p => p.IsUpgraded());
    }

    public static BikePartInfo[] GetParts(this BikeInfo bikeInfo)
    {
      BikePartInfo[] parts = _bikeParts.GetValue(bikeInfo);
      if (parts == null)
      {
        parts = DB.GetItems<BikePartInfo>().Where(p => p.enabled && p.bike == bikeInfo).ToArraySorted(p => p.index);
        _bikeParts.Add(bikeInfo, parts);
      }

      return parts;
    }

    public static IEnumerable<BikePartInfo> GetDefaultParts(this BikeInfo bikeInfo)
    {
      // Keeps the top of each run of free parts. For a chain A(free) -> B(free) -> C(paid), only B
      // passes, because A's next is free and C is not free.
      return bikeInfo.GetParts().Where(p => p.IsFreeUpgrade() && (p.next == null || !p.next.IsFreeUpgrade()));
    }

    public static IEnumerable<BikePartInfo> GetProfileParts(this BikeInfo bikeInfo)
    {
      // Same rule as GetDefaultParts but with IsUpgraded, giving the highest owned part in each
      // chain.
      return bikeInfo.GetParts().Where(p => p.IsUpgraded() && (p.next == null || !p.next.IsUpgraded()));
    }

    public static IEnumerable<BikePartInfo> GetParts(this BikeInfo bikeInfo, BikePartTypeInfo type)
    {
      return bikeInfo.GetParts().Where(p => p.type == type);
    }

    public static BikePartInfo GetProfilePart(this BikeInfo bikeInfo, BikePartTypeInfo type)
    {
      // Throws if no part of this type is upgraded.
      return bikeInfo.GetParts(type).Last(p => p.IsUpgraded());
    }

    public static int MaxUpgradeIndex(this BikeInfo bikeInfo, BikePartTypeInfo type)
    {
      // Gives -1 when the bike has no parts of the type. With four parts of a type, the highest
      // index is 3.
      return bikeInfo.GetParts(type).Count() - 1;
    }

    public static int MaxUpgradeIndex(this BikePartInfo partInfo)
    {
      return partInfo.bike.MaxUpgradeIndex(partInfo.type);
    }

    public static BikePartSlotData GetSlotData(this BikePartInfo partInfo, UpgradeCostData costData)
    {
      // The slot index is the position of costData in upgradeItems, so slotsData has to line up
      // with upgradeItems.
      return partInfo.GetSlotData(partInfo.upgradeItems.FirstIndexOf(costData));
    }

    public static BikePartSlotData GetSlotData(this BikePartInfo partInfo, int index)
    {
      return partInfo.slotsData[index];
    }

    public static BikeStyleInfo[] GetStyles(this BikeInfo bikeInfo)
    {
      // FindStyles builds the list only when the bike has no cached entry. Unlike upgrades and
      // parts, styles are not filtered by enabled.
      return _bikeStyles.GetOrAddValue(bikeInfo, FindStyles);
    }

    public static BikeStyleInfo[] FindStyles(this BikeInfo bikeInfo)
    {
      return DB.GetItems<BikeStyleInfo>().Where(s => s.bike == bikeInfo).ToArraySorted(s => s.index);
    }

    public static BikeStyleInfo GetDefaultStyle(this BikeInfo bikeInfo)
    {
      // Lowest-index style; First throws if the bike has no styles.
      return bikeInfo.GetStyles().First();
    }

    public static IEnumerable <BikeStyleInfo> GetProfileStyles(this BikeInfo bikeInfo)
    {
      return bikeInfo.GetStyles().Where(s => s.IsUpgraded());
    }

    public static BikeData CreateDefaultBikeData(this BikeInfo bikeInfo)
    {
      return new BikeData(bikeInfo, bikeInfo.GetDefaultStyle(), bikeInfo.GetDefaultParts());
    }

    public static Bike LoadBike(this BikeInfo bikeInfo, string key)
    {
      return bikeInfo.sourceInfo.LoadComponent<Bike>(key);
    }

    public static void MoveBikeAt(this Bike bike, Transform parent)
    {
      // When a BikeSize is present, the reset pose is replaced: its bottom point is the negated
      // midpoint of the wheels, so that midpoint lands on the parent's origin, and the pitch is
      // set from the wheel line.
      bike.transform.ResetPRS(parent);
      BikeSize bikeSize = bike.GetComponent<BikeSize>();
      if (bikeSize != null)
      {
        bike.transform.localPosition = bikeSize.GetBottomPoint();
        bike.transform.localRotation = bikeSize.GetBottomRotation();
      }
    }
  }
}
