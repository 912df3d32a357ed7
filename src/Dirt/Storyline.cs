/*
 * Builds and holds the runtime tree for storyline content: one entry per level pack, its stages
 * and their levels. Every level is also registered in the base playable module. Reload passes
 * server profile data to each pack entry, and ReleaseStageReward asks the server for a stage's
 * rewards.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class Storyline : PlayableModule<StorylineLevelInfo, StorylineLevelEntry>
    {
        public GameServerCommandInfo releaseStageRewardCommand;

        Dictionary<StorylineLevelPackInfo, StorylinePackEntry> _packs = new Dictionary<StorylineLevelPackInfo, StorylinePackEntry>();
        Dictionary<StorylineStageInfo, StorylineStageEntry> _stages = new Dictionary<StorylineStageInfo, StorylineStageEntry>();

        public static event Action<StorylineLevelInfo> levelUnlocked = delegate { };

        protected override void Init()
        {
            foreach (var pack in DB.GetItems<StorylineLevelPackInfo>())
            {
                var packEntry = new StorylinePackEntry(pack);
                _packs.Add(pack, packEntry);
                foreach (var stage in packEntry.stages)
                {
                    // A stage listed in two packs would make Add throw, so each stage must belong
                    // to one pack only.
                    _stages.Add(stage.info, stage);
                    foreach (var level in stage.levels)
                    {
                        AddItemEntry(level);
                    }
                }
            }
            // This runs only after every pack, stage and level is registered, so lookups made
            // while initializing can reach entries in any pack.
            foreach (var p in _packs.Values)
            {
                p.Initialize(this);
            }
        }

        public override void Reload(bool reset, ServerProfileData data)
        {
            // reset is not used; each pack entry reloads from data.
            _packs.Values.ForEach(e => e.Reload(data));
        }

        public StorylinePackEntry GetPackEntry(StorylineLevelPackInfo item)
        {
            return _packs.GetValue(item);
        }

        public StorylineStageEntry GetStageEntry(StorylineStageInfo item)
        {
            return _stages.GetValue(item);
        }

        public void ReleaseStageReward(StorylineStageInfo item)
        {
            var command = GameServer.instance.CreateCommand(releaseStageRewardCommand);
            command.data.Set("item", item);
            command.callback = () =>
            {
                // Rewards are granted only when the server's result flag is set.
                if (command.GetResultFlag())
                {
                    var profileRewards = AppModules.GetInstance<ProfileRewards>();
                    profileRewards.GotFreeRewards(command.result.GetChildren<IDictionary<string, object>>("rewards"));
                }
            };
            command.start();
        }
    }
}
