/*
 * Represents one upgrade slot of a bike part entry. It exposes the slot's price, power and
 * attributes from the BikePartSlotData at its slot index. It also keeps an installed flag that the
 * owning part entry refreshes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
  public class BikePartSlotEntry : UpgradeSlotEntry, IAttributable
  {
    public readonly BikePartEntry     partEntry;
    public readonly BikePartSlotData  slotData;
    private         bool              _installed; 

    public BikePartSlotEntry(BikePartEntry partEntry, UpgradeSlotItem info, InventoryItemEntry inventoryItemEntry) : base(info, inventoryItemEntry)
    {
      this.partEntry = partEntry;
      // Looked up by slot index, so the part's slotsData needs an entry for every slot index.
      this.slotData  = BikeInfoUtils.GetSlotData(partEntry.info, info.slotIndex);
    }

    public float slotPower
    {
      get { return this.slotData.slotPower; }
    }

    public PaymentData price
    {
      get
      {
        return this.slotData.price;
      }
    }

    public AttributeValueData[] attributes
    {
      get { return this.slotData.attributes; }
    }

    public int bikePower
    {
      get { return this.slotData.bikePower; }
    }

    public override bool installed
    {
      get { return _installed; }
    }

    IEnumerable<AttributeValueData> IAttributable.attributes
    {
      get { return this.attributes; }
    }

    public void Reload(ServerProfileData data)
    {
      // Reads the owner's current slotsMask, so the part entry has to set its mask before calling
      // this.
      _installed = partEntry.IsSlotUpgraded(this, partEntry.slotsMask);
    }
  }
}
