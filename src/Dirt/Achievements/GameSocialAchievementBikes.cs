/*
 * Achievement progress is the count of database bike items that UpgradableUtils.IsUpgraded
 * accepts.
 */
using System;
using System.Linq;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Achievements
{
public class GameSocialAchievementBikes : GameSocialAchievement
{
    public override int progress
    {
        get { return DB.GetItems<BikeInfo>().Count(UpgradableUtils.IsUpgraded); }
    }
}
}
