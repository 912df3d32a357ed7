/*
 * Database item for a bike type. It carries only a DBScriptableObject attribute naming
 * NitroEffectData and adds no members.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBScriptableObject("NitroEffectData", typeof(NitroEffectData))]
    public class BikeTypeInfo : DBItem
    {
    }
}
