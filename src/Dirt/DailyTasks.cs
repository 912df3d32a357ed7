/*
 * Owns the daily task entries and the shared period they run in. Awake builds an entry per
 * database task; each profile reload reads the period start, reloads every entry and restarts a
 * watcher coroutine that fires tasksTimeout once the period has run out. Claiming a reward goes
 * through a server command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Server;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class DailyTasks : MonoBehaviour, IProfileLoader
    {
        public GameServerCommandInfo claimRewardCommand;

        public string timeKey;

        public DateTime syncedDateTime;

        public float length = 24 * 3600;

        public static event Action tasksTimeout;

        public static event Action<DailyTaskInfo> taskRewardClaimed;

        Dictionary<DailyTaskInfo, DailyTaskEntry> _tasks = new Dictionary<DailyTaskInfo, DailyTaskEntry>();


        public float leftSeconds
        {
            // Wraps the elapsed time into one period, e.g. length 86400 and 90000 seconds elapsed
            // gives 86400 - 3600 = 82800, even though timeout is already true.
            get { return length - Mathf.Repeat(SyncTime.GetElapsedSeconds(syncedDateTime), length); }
        }

        public bool timeout
        {
            get { return SyncTime.GetElapsedSeconds(syncedDateTime) >= length; }
        }

        void Awake()
        {
            foreach(var t in DB.GetItems<DailyTaskInfo>())
                _tasks.Add(t, new DailyTaskEntry(this, t));
        }

        #region IProfileLoader

        void IProfileLoader.Reload(bool reset, ServerProfileData data)
        {
            syncedDateTime = data.GetDateTime(timeKey);

            _tasks.Values.ForEach(t => t.Reload(reset, data));

            this.RestartCoroutine(C_CheckTimeout);
        }

        IEnumerator C_CheckTimeout()
        {
            // Polls once per frame until the period ends.
            while (!timeout)
                yield return 0;

            CommonUtils.SafeInvoke(tasksTimeout);
        }

        #endregion

        public DailyTaskEntry GetTaskEntry(DailyTaskInfo item)
        {
            return _tasks.GetValue(item, null);
        }

        public Coroutine ClaimReward(DailyTaskInfo item)
        {
            var command = GameServer.instance.CreateCommand(claimRewardCommand);
            command.data.Set("item", item);

            command.callback = delegate
            {
                // The event fires only on a successful result; this method does not change the
                // entry's claimed flag.
                if (command.GetResultFlag())
                    CommonUtils.SafeInvoke(taskRewardClaimed, item);
            };

            return command.start();
        }
    }
}
