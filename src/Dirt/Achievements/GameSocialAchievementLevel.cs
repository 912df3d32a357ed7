/*
 * Achievement progress is read directly from the count of the assigned levelInfo game counter.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt.Achievements
{
public class GameSocialAchievementLevel : GameSocialAchievement
{
    public GameCounterInfo levelInfo;

    public override int progress
    {
        get { return this.levelInfo.GetCount(); }
    }
}
}
