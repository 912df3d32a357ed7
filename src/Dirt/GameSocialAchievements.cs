/*
 * Keeps social platform achievements in step with local progress. Awake creates one
 * GameSocialAchievement per database item. A login on a platform with achievement support, or a
 * profile change that alters any progress, sets _changed and starts C_SendProgress. The coroutine
 * waits for app init and server login. Then, for each logged-in social with an achievement
 * component, it reports every achievement whose local fraction is ahead of the platform's loaded
 * value, one report at a time. The _sending flag keeps to a single sender, and the outer loop
 * repeats while changes keep arriving during a send.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellatix;
using Vellatix.Achievements;
using Vellatix.Dirt;
using Vellatix.Social;
using UnityEngine;

namespace Vellatix.Dirt
{
public class GameSocialAchievements : MonoBehaviour, IDebuggable
{
    private Dictionary<GameSocialAchievementInfo, GameSocialAchievement> _achievements =
        new Dictionary<GameSocialAchievementInfo, GameSocialAchievement>();

    /// <summary>
    /// Holds each achievement's progress as captured just before a profile change, so it can be
    /// compared once the change completes.
    /// </summary>
    private Dictionary<GameSocialAchievementInfo, int> _syncedProgress =
        new Dictionary<GameSocialAchievementInfo, int>();

    public DebugSettings debugSettings;

    private bool _sending;

    private bool _wasLoggedIn;

    private bool _changed;

    DebugSettings IDebuggable.debugSettings
    {
        get { return this.debugSettings; }
    }

    private void Awake()
    {
        foreach (GameSocialAchievementInfo info in DB.GetItems<GameSocialAchievementInfo>())
        {
            this._achievements.Add(info, DBUtils.InstantiatePrefab<GameSocialAchievement>(info, this.transform));
        }
    }

    private void OnEnable()
    {
        SocialBase.loggedIn += this.OnLoggedIn;
        ServerProfile.beforeProfileChanged += this.OnBeforeProfileChanged;
        ServerProfile.profileChanged += this.OnProfileChanged;
    }

    private void OnDisable()
    {
        SocialBase.loggedIn -= this.OnLoggedIn;
        ServerProfile.beforeProfileChanged -= this.OnBeforeProfileChanged;
        ServerProfile.profileChanged -= this.OnProfileChanged;
    }

    public void SendProgress()
    {
        if (!this._sending)
        {
            // This is reached only when no send is running. A send that is already running picks
            // up new changes through _changed instead.
            this.RestartCoroutine(this.C_SendProgress);
        }
    }

    public static SocialAchievementInfo[] GetAchievements(SocialPlatformInfo platformInfo)
    {
        return CachedQueries.Query(platformInfo,
            p => DB.GetItems<SocialAchievementInfo>().Where(a => a.socialPlatform == p).ToArray());
    }

    private IEnumerator C_SendProgress()
    {
        this._sending = true;

        while (AppModules.instance.initProgress < 1)
        {
            yield return null;
        }

        ServerProfile serverProfile = AppModules.GetInstance<ServerProfile>();
        while (!serverProfile.isLoggedIn)
        {
            yield return null;
        }

        while (this._changed)
        {
            // The flag is cleared before the pass, so an event arriving during the pass sets it
            // again and causes one more loop.
            this._changed = false;

            yield return null;

            foreach (SocialBase social in GameSocial.instance.initedSocials)
            {
                if (!social.isLoggedIn)
                {
                    continue;
                }

                SocialAchievementable socialAchievements = social.GetComponent<SocialAchievementable>();
                if (socialAchievements == null)
                {
                    continue;
                }

                // Waits with no time limit for the platform component to initialize before its
                // loaded progress is read.
                while (!socialAchievements.isInitialized)
                {
                    yield return null;
                }

                this.LogFormat("Report achievements to {0}", socialAchievements.info.name);

                foreach (SocialAchievementInfo achievementInfo in GetAchievements(social.info))
                {
                    GameSocialAchievementInfo gameAchievement = achievementInfo.achievement;

                    int currentValue = this.GetAchievementProgress(gameAchievement);
                    int maxValue = gameAchievement.maxValue;
                    // InverseLerp clamps to the range 0 to 1. With maxValue 10, progress 4 gives
                    // 0.4 and progress 12 gives 1.
                    float currentPercent = Mathf.InverseLerp(0f, maxValue, currentValue);

                    float socialPercent = socialAchievements.GetLoadedProgress(achievementInfo.platformKey);
                    // Skips achievements the platform already holds at or above the local
                    // fraction, so a report never lowers the platform's progress.
                    if (currentPercent <= socialPercent)
                    {
                        continue;
                    }

                    bool wait = true;

                    this.LogFormat("Report {0} {1}/{2}", achievementInfo.achievement.name, currentValue, maxValue);

                    // The callback ignores its result, so success and failure both end the wait
                    // and the next achievement follows.
                    socialAchievements.ReportAchievement(achievementInfo.platformKey, currentValue, maxValue,
                        r => { wait = false; });

                    while (wait)
                    {
                        yield return null;
                    }
                }
            }
        }

        this._sending = false;
    }

    private int GetAchievementProgress(GameSocialAchievementInfo info)
    {
        return this._achievements.GetValue(info, null).progress;
    }

    private void OnLoggedIn(SocialPlatformInfo info)
    {
        // Only logins on platforms that have an achievement component trigger a send.
        if (SocialPlatforms.GetSocialComponent<SocialAchievementable>(info) != null)
        {
            this._changed = true;
            this.SendProgress();
        }
    }

    private void OnBeforeProfileChanged()
    {
        // Records whether profile data existed before the change, so a first load with no earlier
        // data does not trigger a resend.
        this._wasLoggedIn = AppModules.GetInstance<ServerProfile>().hasData;

        this._syncedProgress.Clear();
        // The snapshot is taken before the profile swaps, so OnProfileChanged can compare old and
        // new progress values.
        this._achievements.ForEach(p => { this._syncedProgress.AddOrSet(p.Key, p.Value.progress); });
    }

    private void OnProfileChanged()
    {
        // Sends only when data existed before and at least one achievement's progress now differs
        // from its snapshot.
        if (this._wasLoggedIn && this._syncedProgress.Any(p => this.GetAchievementProgress(p.Key) != p.Value))
        {
            this._changed = true;
            this.SendProgress();
        }
    }
}
}
