/*
 * DB item for a part type, carrying the attributes it uses.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  [DBText("Title"), DBItemMetaClass]
  public class BikePartTypeInfo : DBItem
  {
    [DBItemMetaField]
    public AttributeInfo[] attributes;
  }

}
