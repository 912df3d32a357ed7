/*
 * Counter of free attempts that refills after a cooldown. Refresh loads the last usage time, the
 * stored count and the refresh time from the profile data. Once refreshCooldown seconds have
 * passed since the refresh time, count reads as the full maximum; before that it reads as the
 * stored count.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RefreshGameCurrency : GameCounter
    {
        private DateTime _lastUseDateTime;
        private DateTime _refreshDateTime;
        private int _lastUseValue;

        public RefreshGameCurrencyInfo currencyInfo
        {
            get { return (RefreshGameCurrencyInfo) info; }
        }

        public int maxFreeAttempts
        {
            get { return GameCountersUtils.GetCount(currencyInfo.maxCountInfo); }
        }

        public bool refreshed
        {
            get { return SyncTime.GetElapsedSeconds(_refreshDateTime) >= currencyInfo.refreshCooldown; }
        }

        public bool empty
        {
            get { return count <= 0; }
        }

        public override int count
        {
            get { return refreshed ? maxFreeAttempts : _lastUseValue; }
        }

        public float secondsToNextAttempt
        {
            get
            {
                // When the counter is empty this gives the wait until the refill; otherwise it
                // gives the wait until the usage cooldown ends, never below 0. Empty, with a
                // refreshCooldown of 3600 and 1000 seconds elapsed, gives 2600.
                return Mathf.Max(0f, empty ? currencyInfo.refreshCooldown - SyncTime.GetElapsedSeconds(_refreshDateTime) : currencyInfo.usageCooldown - SyncTime.GetElapsedSeconds(_lastUseDateTime));
            }
        }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
            // Missing times default to tick 0, which is treated as long past.
            _lastUseDateTime = data.GetDateTime(GetItemKey("lastUsage"), new DateTime(0));
            _lastUseValue = data.GetInt32(GetItemKey("count"), 0);
            _refreshDateTime = data.GetDateTime(GetItemKey("refreshTime"), new DateTime(0));
        }
    }
}
