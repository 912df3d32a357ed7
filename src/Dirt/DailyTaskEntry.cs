/*
 * Tracks one daily task's state for the owning DailyTasks: progress is read live from a game
 * counter, while the claimed flag comes from profile data on Reload. Once the owner's period has
 * timed out, count reads zero and rewarded reads false, so the task looks fresh until the next
 * reload. Entries sort for display through CompareTo.
 */
using System;
using Vellatix.Server;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class DailyTaskEntry : DBItemEntry<DailyTaskInfo>, IComparable, IComparable<DailyTaskEntry>
    {
        public readonly DailyTasks tasks;

        bool _rewarded = false;

        public DailyTaskEntry(DailyTasks tasks, DailyTaskInfo info) : base(info)
        {
            this.tasks = tasks;
        }

        public int count
        {
            // Clamped to the target, e.g. target 5 with a counter at 7 gives 5, so completed is
            // true and progress is 1.
            get { return tasks.timeout ? 0 : Mathf.Clamp(GameCountersUtils.GetCount(info.counterInfo), 0, info.targetCount); }
        }

        public bool rewarded
        {
            get { return !tasks.timeout && _rewarded; }
        }

        public bool completed
        {
            get { return count >= info.targetCount; }
        }

        public float progress
        {
            get { return Mathf.InverseLerp(0, info.targetCount, count); }
        }

        public bool hasReward
        {
            get { return completed && !rewarded; }
        }

        public void Reload(bool reset, ServerProfileData data)
        {
            // Only place the claimed flag changes; it is read from the profile under this entry's
            // item key, defaulting to false.
            _rewarded = data.GetBool(GetItemKey("rewarded"), false);
        }

        #region IComparable

        int IComparable.CompareTo(object obj)
        {
            // Anything that is not a DailyTaskEntry compares as equal.
            return obj is DailyTaskEntry ? CompareTo(obj as DailyTaskEntry) : 0;
        }

        /// <summary>
        /// Order: completed-and-claimed tasks first, then unfinished ones by ascending progress,
        /// then claimable ones last; ties fall back to name order.
        /// </summary>
        public int CompareTo(DailyTaskEntry other)
        {
            if(other.hasReward && hasReward)
                return DefaultCompare(other);

            if(hasReward)
                return 1;

            if(other.hasReward)
                return -1;

            if(other.completed && completed)
                return DefaultCompare(other);

            if(completed)
                return -1;

            if(other.completed)
                return 1;
            
            if(other.progress == progress)
                return DefaultCompare(other);

            return progress.CompareTo(other.progress);
        }

        int DefaultCompare(DailyTaskEntry other)
        {
            return info.name.CompareTo(other.info.name);
        } 

        #endregion
    }
}
