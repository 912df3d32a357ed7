/*
 * Caches per-achievement progress for a social platform. Login triggers a reload that clears the
 * cache, requests data through LoadAchievementsProgress and merges the returned entries by id, and
 * logout clears the cache. GetLoadedProgress reads the cache, and SetLoadedProgress writes to it,
 * creating entries as needed.
 */
using System.Collections.Generic;
using Vellatix.Json;
using SimpleJson;
using UnityEngine;

namespace Vellatix.Social {
    public class AchievementProgressData {
        public string id;
        public float progress;
    }

    public class AchievmentInfo : DBItem, ISocialKeyable {
        public SocialPlatformKey[] platformKeys;

        public IEnumerable<SocialPlatformKey> GetSocialKeys() {
            return platformKeys;
        }

        string ISocialKeyable.name { get { return name; } }
    }

    public partial class SocialAchievementable : SocialComponent {
        /// <summary>
        /// Keyed by achievement id; SetLoadedProgress changes an existing entry in place rather
        /// than replacing the object.
        /// </summary>
        private Dictionary<string, AchievementProgressData> _loadedProgress = new Dictionary<string, AchievementProgressData>();

        public bool achievementsProgressLoaded { get; private set; }

        /// <summary>
        /// Clearing before loading drops ids that the new response no longer contains.
        /// </summary>
        public void ReloadAchievementsProgress() {
            CheckLogin();
            ClearAchievementsLoadedProgress();
            LoadAchievementsProgress(OnLoadAchievementsProgress);
        }

        /// <summary>
        /// OnInitialized runs even when loaded is false, and progress is enumerated either way, so
        /// a null array throws here.
        /// </summary>
        private void OnLoadAchievementsProgress(bool loaded, AchievementProgressData[] progress) {
            achievementsProgressLoaded = loaded;
            foreach (AchievementProgressData p in progress) {
                _loadedProgress.AddOrSet(p.id, p);
            }
            OnInitialized();
        }

        public void ClearAchievementsLoadedProgress() {
            achievementsProgressLoaded = false;
            _loadedProgress.Clear();
            OnUninitialized();
        }

        /// <summary>
        /// An unknown id reads as 0, the same as zero progress.
        /// </summary>
        public float GetLoadedProgress(string id) {
            var loaded = _loadedProgress.GetValue(id, null);
            return loaded == null ? 0 : loaded.progress;
        }

        /// <summary>
        /// Creates an entry for an unseen id; otherwise it mutates the cached object, so anyone
        /// holding that object sees the new value.
        /// </summary>
        protected void SetLoadedProgress(string id, float progress) {
            AchievementProgressData loaded;
            if (!_loadedProgress.TryGetValue(id, out loaded)) {
                loaded = new AchievementProgressData { id = id, progress = progress };
                _loadedProgress.Add(id, loaded);
            } else {
                loaded.progress = progress;
            }
        }

        public override void OnLogin() {
            ReloadAchievementsProgress();
        }

        public override void OnLogout() {
            ClearAchievementsLoadedProgress();
        }
    }
}
