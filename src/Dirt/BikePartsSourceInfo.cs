/*
 * Database item for a parts import source, holding a string prefix.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBComponent("ImportSource", typeof(Transform))]
    [DBTextAsset("ImportSettings")]
    public class BikePartsSourceInfo : DBItem
    {
        public string prefix;
    }
}
