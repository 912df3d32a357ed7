/*
 * Database item for a stat: a parent stat, a progress curve, an integer range and a bikePower
 * weight that defaults to one.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBText("Title")]
    public class StatInfo : DBItem
    {
        public StatInfo parent;
        public AnimationCurve progressCurve;
        public int minValue;
        public int maxValue;
        public float bikePower = 1f;
    }
}
