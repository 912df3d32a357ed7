/*
 * Keeps one LockedTimerEntry per LockedTimerInfo in the database, built in Awake. On each profile
 * Reload every entry rereads its started flag and start time from the server data. The reset flag
 * is ignored, since every entry is reread either way.
 */
using Vellatix.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ProfileTimers : MonoBehaviour, IProfileLoader
    {
        private Dictionary<LockedTimerInfo, LockedTimerEntry> _lockedTimers = new Dictionary<LockedTimerInfo, LockedTimerEntry>();

        private void Awake()
        {
            foreach (LockedTimerInfo info in DB.GetItems<LockedTimerInfo>())
            {
                this._lockedTimers.Add(info, new LockedTimerEntry(info));
            }
        }

        public LockedTimerEntry GetEntry(LockedTimerInfo item)
        {
            return this._lockedTimers.GetValue(item);
        }

        void IProfileLoader.Reload(bool reset, ServerProfileData data)
        {
            this._lockedTimers.Values.ForEach(e => e.Reload(data));
        }

        string IProfileLoader.name
        {
            get { return this.name; }
        }
    }
}
