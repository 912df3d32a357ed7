/*
 * Purchasable smile pack item ordered by index. Its prices and its base name back the IBuyable and
 * IUnique interfaces.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt
{
[DBText("Title")]
public class SmilePackInfo : DBItem, IBuyable, IUnique
{
    public int index;

    [Header("Auto")]
    [NotNullField]
    public SmileInfo[] smiles;

    [NotNullField]
    [DBItemMetaField]
    public PaymentData[] prices;

    PaymentData[] IBuyable.prices
    {
        get { return this.prices; }
    }

    string IUnique.name
    {
        get { return base.name; }
    }
}
}
