/*
 * Database item that holds a quality key and an id under an Auto header.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;
using UnityEngine.Scripting;

namespace Vellatix.Dirt
{
public class QualityInfo : DBItem
{
    public string key;

    [Header("Auto")]
    public int id;
}
}
