/*
 * Achievement progress is the current global rank index plus one, so index 0 reports 1.
 */
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Achievements
{
public class GameSocialAchievementEarnRank : GameSocialAchievement
{
    public override int progress
    {
        get { return AppModules.GetInstance<GlobalRankedLevels>().currentRank.index + 1; }
    }
}
}
