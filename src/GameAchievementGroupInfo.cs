/*
 * Database record linking an achievement group to its counter, target, locker and ordered
 * achievements.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

[DBText("Title")]
[DBText("Description")]
[DBPrefab(typeof(GameAchievementGroup))]
public class GameAchievementGroupInfo : DBItem
{
	[DBItemMetaField]
	[NotNullField]
	public GameCounterInfo counter;

	[DBItemMetaField]
    [NotNullField]
	public DBItem target;

    [DBItemMetaField]
    [NotNullField]
    public ProfileLockerInfo lockerInfo;

	[HeaderAttribute("Auto")]
	[DBItemMetaField]
	public GameAchievementInfo[] achievements;
}
