/*
 * Runtime state of one bundle container: which bundle is current, when it started and whether it
 * was bought, loaded from server profile data by Reload, plus a locally saved lastViewed index.
 * The properties derive timing and availability from these fields and from the current bundle's
 * length and the container's cooldown.
 */
using Vellatix.Json;
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BundleContainerEntry : DBItemEntry<BundleContainerInfo>
    {
        public int currentBundleIndex;
        public DateTime currentBundleStartedAt;
        public bool bought;
        public int lastViewed;

        public BundleContainerEntry(BundleContainerInfo info) : base(info)
        {
            // -1 matches no bundle index, so a container that was never viewed reports changed.
            lastViewed = info.settings.GetInt32("lastViewed", -1);
        }

        public PurchaseBundleInfo currentBundle
        {
            get
            {
                return info.bundles.ElementAtOrDefault(currentBundleIndex);
            }
        }

        public float elapsedTime
        {
            get
            {
                return SyncTime.GetElapsedSeconds(currentBundleStartedAt);
            }
        }

        public float timeLeft
        {
            get
            {
                // A missing bundle counts as zero seconds left, so hasActiveBundle and canBuy are
                // false for it.
                return currentBundle != null ? (currentBundle.length - elapsedTime) : 0;
            }
        }

        public bool canRefresh
        {
            get
            {
                // True once the bundle's time and the cooldown after it have both passed; e.g.
                // length 3600, cooldown 600, elapsed 4300 gives -700 + 600 = -100, so a refresh is
                // due.
                return (timeLeft + info.cooldown) < 0;
            }
        }

        public bool hasActiveBundle
        {
            get
            {
                return timeLeft > 0;
            }
        }

        public bool changed
        {
            get
            {
                return currentBundleIndex != lastViewed;
            }
        }

        public bool canBuy
        {
            get
            {
                return currentBundle != null && timeLeft > 0 && !bought;
            }
        }

        public void Reload(ServerProfileData data)
        {
            currentBundleIndex = data.GetInt32(GetItemKey("currentBundleIndex"), 0);
            currentBundleStartedAt = data.GetDateTime(GetItemKey("currentBundleStartedAt"));
            bought = data.GetBool(GetItemKey("bought"));
        }

        public void MarkAsViewed()
        {
            // Saved to the container's settings under the same key the constructor reads, so the
            // viewed index is restored when an entry is built again.
            lastViewed = currentBundleIndex;

            info.settings.Set("lastViewed", lastViewed);

            DBSettingsUtils.UpdateSettings(info, true);
        }
    }
}
