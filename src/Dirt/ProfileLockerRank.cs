/*
 * Reports lock progress for a ranked level as the index of the rank matching its current rating;
 * the item must be a RankedLevelInfo, or the cast throws.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt
{
    public class ProfileLockerRank : ProfileLocker
    {
        public override int GetCurrentProgress(DBItem item)
        {
            var gameRankedLevels = AppModules.GetInstance<RankedLevels>();
            var entry = gameRankedLevels.GetItemEntry((RankedLevelInfo)item);

            return PlayerRankUtils.GetRank(entry.currentRating).index;
        }

        public override Type GetTargetType()
        {
            return typeof(RankedLevelInfo);
        }
    }
}
