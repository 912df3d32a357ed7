/*
 * Tracks one achievement group through its game counter. The level is the number of completed
 * achievements, and a group counts as completed once the counter reaches the current achievement's
 * maxValue. After loading, each change of its own counter is compared with the stored _completed
 * flag. A fresh completion is reported to AchievementModule as Complete and any other change as
 * Changed, while fully completed groups report nothing.
 */
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Server;
using UnityEngine;

public class GameAchievementGroup : SyncComponent, IDebuggable
{
    public GameAchievementGroupInfo info { get; private set; }
    public GameCounterInfo counterInfo { get; private set; }

    public GameCounter counter { get; private set; }
    public CountPrint countPrint { get; private set; }

    public GameAchievementInfo currentAchievement
    {
        // After every achievement is completed, currentLevel equals maxLevel, and clamping then
        // returns the last achievement.
        get { return info.achievements[Mathf.Clamp(currentLevel, 0, maxLevel - 1)]; }
    }

    public GameAchievementInfo lastAchievement
    {
        get { return info.achievements[info.achievements.Length - 1]; }
    }

    public int maxLevel
    {
        get { return info.achievements.Length; }
    }

    public int currentLevel
    {
        get { return info.achievements.Count(CompletableUtils.IsCompleted); }
    }

    public bool fullyComleted
    {
        get { return currentLevel >= maxLevel; }
    }

    public bool completed
    {
        get { return counter.count >= currentAchievement.maxValue; }
    }

    public bool hasReward
    {
        get { return completed && currentAchievement.IsUncompleted(); }
    }

    public DebugSettings debugSettings
    {
        get { return AchievementModule.instance.debugSettings; }
    }

    private bool _completed;


    private void Awake()
    {
        info = this.GetDBItem<GameAchievementGroupInfo>();
        counterInfo = info.counter;
        counter = counterInfo.GetCounter();
    }

    private void OnEnable()
    {
        GameCounter.counterChanged += OnCounterChanged;
    }

    private void OnDisable()
    {
        GameCounter.counterChanged -= OnCounterChanged;
    }

    private void OnCounterChanged(GameCounterInfo item)
    {
        if (!loaded || item != counterInfo || fullyComleted) return;

        var wasCompleted = _completed;
        _completed = completed;

        if (!wasCompleted && _completed)
        {
            AchievementModule.instance.Complete(info);
        }
        else
        {
            AchievementModule.instance.Changed(info);
        }
    }

    public override void Load(ServerProfileData data)
    {
        // Seeding the flag at load keeps a goal already reached from being reported as new.
        _completed = completed;
    }

    public override void Reload(ServerProfileData data)
    {
    }
}
