/*
 * Holds a rider's chosen suit, upgrade and style, plus an attribute list derived from the suit's
 * base attributes and the upgrade's. The constructors chain from a RiderInfo to its default suit,
 * and then to that suit's default upgrade and style. The setters accept only parts of the current
 * suit, and a real change raises the static partsChanged event, which each Rider filters by
 * reference. Encode and Decode store the three DB items under the "info", "style" and "upgrade"
 * keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {

  public class RiderData : IJsonCoding, IJsonDecoding, IAttributable {
    public static event Action<RiderData> partsChanged;

    /// <summary>
    /// Leaves every part null; Decode fills them.
    /// </summary>
    public RiderData() { }
    public RiderData(RiderInfo info) : this(info.GetDefaultSuit()) { }

    public RiderData(RiderSuitInfo suit)
      : this(suit, suit.GetDefaultUpgrade(), suit.GetDefaultStyle()) { }

    public RiderData(RiderSuitInfo info, RiderSuitUpgradeInfo upgrade, RiderSuitStyleInfo style) {
      _suit = info;
      _upgradeInfo = upgrade;
      _styleInfo = style;
      RefreshAttributes();
    }

    RiderSuitInfo _suit;
    RiderSuitStyleInfo _styleInfo;
    RiderSuitUpgradeInfo _upgradeInfo;

    /// <summary>
    /// The interface view is a read-only wrapper, while the public attributes property returns a
    /// copied array.
    /// </summary>
    IEnumerable<AttributeValueData> IAttributable.attributes { get { return _attributes.AsReadOnly(); } }
    readonly List<AttributeValueData> _attributes = new List<AttributeValueData>();

    public RiderSuitInfo info { get { return _suit; } }
    public RiderInfo riderInfo { get { return _suit.rider; } }

    public RiderSuitStyleInfo styleInfo {
      get { return _styleInfo; }
      set { SetStyle(value); }
    }

    public RiderSuitUpgradeInfo upgradeInfo {
      get { return _upgradeInfo; }
      set { SetUpgrade(value); }
    }

    public AttributeValueData[] attributes { get { return _attributes.ToArray(); } }

    public void Decode(IDictionary<string, object> hash) {
      _suit = hash.GetDBItem<RiderSuitInfo>("info");
      _styleInfo = hash.GetDBItem<RiderSuitStyleInfo>("style");
      _upgradeInfo = hash.GetDBItem<RiderSuitUpgradeInfo>("upgrade");
      // Decoding rebuilds the attributes but raises no partsChanged event.
      RefreshAttributes();
    }

    public void Encode(IDictionary<string, object> hash) {
      hash.Set("info", _suit);
      hash.Set("style", _styleInfo);
      hash.Set("upgrade", _upgradeInfo);
    }

    public void SetStyle(RiderSuitStyleInfo style) {
      // Throws UnityException when the part belongs to another suit.
      CheckSuit(style.suit);
      // Compares by reference, so setting the same part again raises no event.
      if (_styleInfo != style) { _styleInfo = style; Changed(); }
    }

    public void SetUpgrade(RiderSuitUpgradeInfo upgrade) {
      CheckSuit(upgrade.suit);
      if (_upgradeInfo != upgrade) { _upgradeInfo = upgrade; Changed(); }
    }

    public RiderData Clone() {
      // Builds from the suit alone, so the copy gets the suit's default upgrade and style.
      return new RiderData(_suit);
    }

    /// <summary>
    /// Compares all three parts by reference.
    /// </summary>
    public bool HasChanges(RiderData other) {
      return (
        _suit != other._suit ||
        _styleInfo != other._styleInfo ||
        _upgradeInfo != other._upgradeInfo
      );
    }

    void CheckSuit(RiderSuitInfo suitInfo) {
      if (info != suitInfo) {
        throw new UnityException("Wrong suit: " + suitInfo + "/" + info);
      }
    }

    /// <summary>
    /// Attributes are rebuilt before the event so that handlers read the new values.
    /// </summary>
    void Changed() {
      RefreshAttributes();
      if (partsChanged != null) { partsChanged(this); }
    }

    void RefreshAttributes() {
      // Replaces the list contents with fresh copies of the suit's base attribute values.
      _attributes.SetItems(info.attributes.Select(d => new AttributeValueData {
        attributeInfo = d.attributeInfo,
        attributeValue = d.attributeValue
      })
      );

      // With no upgrade, only the base attributes remain.
      if (upgradeInfo != null) {
        _attributes.AddAttributes(upgradeInfo);
      }
    }
  }
}
