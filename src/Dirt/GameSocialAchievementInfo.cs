/*
 * Achievement database item. Its maxValue is the progress that is reported as a full hundred
 * percent.
 */
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
[DBPrefab(typeof (GameSocialAchievement))]
public class GameSocialAchievementInfo : DBItem
{
    public int maxValue;
}
}
