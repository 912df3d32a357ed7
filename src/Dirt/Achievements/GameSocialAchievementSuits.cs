/*
 * Achievement progress is the count of database rider suit items that UpgradableUtils.IsUpgraded
 * accepts.
 */
using System;
using System.Linq;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Achievements
{
public class GameSocialAchievementSuits : GameSocialAchievement
{
    public override int progress
    {
        get { return DB.GetItems<RiderSuitInfo>().Count(UpgradableUtils.IsUpgraded); }
    }
}
}
