/*
 * Holds one LockedTimerInfo's timer state, whether it has started and when, reloaded from server
 * profile data under item-specific keys. secondsElapsed stays 0 until started, then is measured
 * from startedAt by SyncTime.
 */
using Vellatix.Json;
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class LockedTimerEntry : DBItemEntry<LockedTimerInfo>
    {
        public bool started;
        public DateTime startedAt;

        public LockedTimerEntry(LockedTimerInfo info) : base(info)
        {
        }

        public float secondsElapsed
        {
            get
            {
                return started ? SyncTime.GetElapsedSeconds(startedAt) : 0f;
            }
        }

        public void Reload(ServerProfileData data)
        {
            this.started = data.GetBool(GetItemKey("started"), false);
            this.startedAt = data.GetDateTime(GetItemKey("startedAt"), default(DateTime));
        }
    }
}
