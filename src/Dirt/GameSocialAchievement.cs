/*
 * Base component for one achievement. On Awake it loads its GameSocialAchievementInfo item and
 * calls Init, and each subclass supplies progress.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt
{
public abstract class GameSocialAchievement : MonoBehaviour
{
    public GameSocialAchievementInfo info { get; private set; }

    public abstract int progress { get; }

    private void Awake()
    {
        this.info = DBUtils.GetDBItem<GameSocialAchievementInfo>(this);
        this.Init();
    }

    protected virtual void Init()
    {
    }
}
}
