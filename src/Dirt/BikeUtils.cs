/*
 * Static helpers for bike parts: orderings for sorting parts, totals of stats and perks across a
 * bike's parts, a power rating, and wheel-based alignment of a bike model. Aggregation reads
 * statData or perkData values from each part and sums those matching a given info. The wheel
 * helpers measure wheel contact points relative to a root transform and then set that root's local
 * position and pitch from them.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Vellatix.Dirt
{
    public static class BikeUtils
    {
        /// <summary>
        /// Orders ascending by division index, then rarity index, then stat total rounded to an
        /// integer, then id; each step is reached only when all earlier ones tie.
        /// </summary>
        public static int CompareBikeParts(BikePartData a, BikePartData b)
        {
            // check division
            var aDivison = a.divisionInfo;
            var bDivison = b.divisionInfo;
            if (aDivison != bDivison)
            {
                return aDivison.index.CompareTo(bDivison.index);
            }

            // check rarity
            var aRarity = a.rarityInfo;
            var bRarity = b.rarityInfo;
            if (aRarity != bRarity)
            {
                return aRarity.index.CompareTo(bRarity.index);
            }

            // compare sum of stats
            var aSum = Mathf.RoundToInt(a.stats.Sum(i => i.statData.value));
            var bSum = Mathf.RoundToInt(b.stats.Sum(i => i.statData.value));
            if (aSum != bSum)
            {
                return aSum.CompareTo(bSum);
            }

            // compare ids
            return a.id.CompareTo(b.id);
        }

        public static int InverseCompareBikeParts(BikePartData a, BikePartData b)
        {
            return -CompareBikeParts(a, b);
        }

        public static float GetStatValue(this StatInfo statInfo, BikeData bikeData)
        {
            // Requires statInfo to have a parent, whose range normalizes the summed total; values
            // of both the parent and this stat count toward that total.
            var power = statInfo.parent;
            var totalPower = bikeData.parts
                .Sum(p => p.stats
                    .Where(i => i.statData.statInfo == power || i.statData.statInfo == statInfo)
                    .Sum(i => i.statData.value));
            // Example: parent range 0..200 and total 50 give t 0.25; with a straight-line curve
            // and a stat range of 10..30 the result is 15. Totals outside the parent range clamp
            // to its ends.
            var t = Mathf.InverseLerp(power.minValue, power.maxValue, totalPower);
            var value = statInfo.progressCurve.Evaluate(t);
            return Mathf.Lerp(statInfo.minValue, statInfo.maxValue, value);
        }

        public static StatData[] CalculateBikeStats(BikeData bikeData)
        {
            // select stats
            var statMap = new Dictionary<StatInfo, float>();
            foreach (var part in bikeData.parts)
            {
                foreach (var statData in part.stats)
                {
                    // Entries with the same StatInfo, within or across parts, are summed into one
                    // element.
                    statMap.AddOrSet(statData.statData.statInfo, statMap.GetValue(statData.statData.statInfo, 0) + statData.statData.value);
                }
            }

            // array
            return statMap.SelectArray(p => new StatData
            {
                statInfo = p.Key,
                value = p.Value
            });
        }

        public static float GetPerkValue(PerkInfo perkInfo, BikeData bikeData)
        {
            var perkValue = bikeData.parts
                .Sum(p => p.perks
                    .Where(i => i.perkData.perkInfo == perkInfo)
                    .Sum(i => i.perkData.value));
            // Divides by 100, so perk values of 15 and 10 on two parts give 0.25.
            return perkValue / 100f;
        }

        public static PerkData[] CalculateBikePerks(BikeData bikeData)
        {
            // select perks
            var perkMap = new Dictionary<PerkInfo, float>();
            foreach (var part in bikeData.parts)
            {
                foreach (var perkData in part.perks)
                {
                    // As with stats, repeats of one PerkInfo collapse into one summed entry.
                    perkMap.AddOrSet(perkData.perkData.perkInfo, perkMap.GetValue(perkData.perkData.perkInfo, 0) + perkData.perkData.value);
                }
            }

            // array
            return perkMap.SelectArray(p => new PerkData
            {
                perkInfo = p.Key,
                value = p.Value
            });
        }

        public static bool IsBetterPart(this BikePartData partData, BikePartData other)
        {
            // True only when this part's stat total is strictly greater than the other's; equal
            // totals return false.
            var currentValue = partData.stats.Sum(a => a.statData.value);
            var newValue = other.stats.Sum(a => a.statData.value);
            return currentValue > newValue;
        }

        public static int CalculateBikePower(this BikeData bikeData)
        {
            // Averages each part's stats weighted by bikePower, then averages over parts and
            // floors the result: parts averaging 12.5 and 10 give 11.
            var value = bikeData.parts.Sum(p => p.stats.Sum(a => a.statData.value * a.statData.statInfo.bikePower) / p.stats.Length);
            return Mathf.FloorToInt(value / bikeData.parts.Count);
        }

        // calc stats

        public static float GetStatValue(IList<IStatData> stats, DBItem statInfo)
        {
            // Sums every entry whose info matches and returns zero when none do; the perk
            // comparison below passes perk arrays through this same method.
            var value = 0f;
            for (var i = 0; i < stats.Count; i++)
            {
                var stat = stats[i];
                if (stat.statInfo == statInfo)
                {
                    value += stat.statValue;
                }
            }
            return value;
        }

        public static int CompareBikePartStats(BikePartData a, BikePartData b, StatInfo statInfo)
        {
            var aValue = GetStatValue(a.stats, statInfo);
            var bValue = GetStatValue(b.stats, statInfo);
            return aValue.CompareTo(bValue);
        }

        public static int CompareBikePartPerks(BikePartData a, BikePartData b, PerkInfo perkInfo)
        {
            var aValue = GetStatValue(a.perks, perkInfo);
            var bValue = GetStatValue(b.perks, perkInfo);
            return aValue.CompareTo(bValue);
        }

        // wheel helpers

        public static bool GetWheelPoint(
            Transform root,
            BikeWheelModel wheel,
            out Vector3 position)
        {
            position = Vector3.zero;
            if (wheel == null)
            {
                Debug.LogWarning("No wheel");
                return false;
            }

            // use local position
            var center = root.position;
            var p = wheel.transform.position;
            // The wheel centre is lowered by its radius along world up to reach the wheel's lowest
            // point, then taken relative to the root's position.
            p.y -= wheel.radius;
            position = p - center;
            return true;
        }

        public static Vector3 GetBottomPoint(Vector3 rearWheelPoint, Vector3 frontWheelPoint)
        {
            // Negated midpoint of the two contact points, used as the root's local offset.
            return -Vector3.Lerp(rearWheelPoint, frontWheelPoint, 0.5f);
        }

        public static Quaternion GetBottomRotation(Vector3 rearWheelPoint, Vector3 frontWheelPoint)
        {
            var direction = (frontWheelPoint - rearWheelPoint).normalized;
            // The negated angle is applied about the X axis, so the pitch counters the slope of
            // the line from the rear to the front contact point.
            var angle = -MathUtils.Angle(Vector3.forward, direction, Vector3.right);
            return Quaternion.Euler(angle, 0f, 0f);
        }

        public static bool ResetBikeLocalPosition(Transform root)
        {
            var success = true;
            var rot = root.rotation;
            // Rotation is cleared first so the wheel points are measured in the unrotated pose.
            root.rotation = Quaternion.identity;
            var wheels = root.GetComponentsInChildren<BikeWheelModel>();
            Vector3 frontWheelPoint, rearWheelPoint;
            // The non-short-circuit &= runs both lookups, so each missing wheel logs its own
            // warning; wheels are found by their object name.
            success &= GetWheelPoint(root, wheels.FirstOrDefault(m => m.name == "@FrontWheelModel"), out frontWheelPoint);
            success &= GetWheelPoint(root, wheels.FirstOrDefault(m => m.name == "@RearWheelModel"), out rearWheelPoint);
            if (success)
            {
                root.localPosition = GetBottomPoint(rearWheelPoint, frontWheelPoint);
                root.localRotation = GetBottomRotation(rearWheelPoint, frontWheelPoint);
            }
            else
            {
                // On failure only the rotation is restored; the local position is left untouched.
                root.rotation = rot;
            }
            return success;
        }
    }
}
