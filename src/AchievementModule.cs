using System;
using Vellatix.Json;
using UnityEngine;

/// <summary>
/// Relays completion and progress of achievement groups as static events, and claims rewards from
/// the server.
/// </summary>
public class AchievementModule : SyncDBItemsManager<GameAchievementGroupInfo, GameAchievementGroup>
{
    public static event Action<GameAchievementGroupInfo> challengeCompleted;
    public static event Action<GameAchievementGroupInfo> challengeProgressChanged;

    public GameServerCommandInfo getRewardCommand;

    public static AchievementModule instance
    {
        get { return (AchievementModule) manager; }
    }

    public void Complete(GameAchievementGroupInfo info)
    {
        challengeCompleted.SafeInvoke(info);
    }

    public void Changed(GameAchievementGroupInfo info)
    {
        challengeProgressChanged.SafeInvoke(info);
    }

    /// <summary>
    /// Sends the achievement as JSON under "item". The caller can yield on the returned coroutine.
    /// </summary>
    public Coroutine GetRewards(GameAchievementInfo item)
    {
        var cmd = GameServer.instance.CreateCommand(getRewardCommand);

        cmd.data.Set<GameAchievementInfo>(JsonValuesUtils.ConvertFromDBItem, "item", item);

        return cmd.start();
    }
}
