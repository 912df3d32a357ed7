/*
 * DB item for a bike source model. It lists its bikes (required non-null) and an index, and its
 * attributes declare the text assets and components it provides.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  [DBTextAsset("ImportSettings")]
  [DBTextAsset("PrefabsSettings")]
  [DBComponent("ImportSource", typeof(Transform))]
  [DBComponent("Bike",         typeof(Bike))]
  [DBComponent("Customization",typeof(Bike))]
  public class BikeSourceModelInfo : DBItem
  {
    [NotNullField, DBItemMetaField]
    public BikeInfo[] bikes;
    
    [DBItemMetaField]
    public int index;
  }
}
