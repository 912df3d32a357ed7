/*
 * Tracks the social platforms and keeps one merged friend list for them. Awake starts C_Init only
 * when CheckGlobalInstance accepts this object as the global instance. C_Init waits, under one
 * shared time limit, for each platform to initialize, then sets isInited, raises socialsInited and
 * starts the first friend refresh. After that, each login or logout event on any platform
 * refreshes friends for all logged-in platforms. The static id helpers put a platform's encodeKey
 * and a colon in front of a user id, so ids from several platforms can share one string space.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Social;
using UnityEngine;
using Vellatix.Text;

namespace Vellatix.Dirt
{
    public class GameSocial : MonoBehaviour
    {
        public GameSocialPlatformInfo facebookInfo;
        public GameSocialPlatformInfo googlePlayGameServicesInfo;
        public GameSocialPlatformInfo gameCenterInfo;

        [SerializeField]
        GUIPopupInfo _loadingPopup;

        /// <summary>
        /// Passed by reference to CheckGlobalInstance in Awake and read back through instance.
        /// </summary>
        static GameSocial _instance;
        public static GameSocial instance
        {
            get
            {
                return _instance;
            }
        }

        public static event Action friendsUpdated = delegate { };
        public static event Action socialsInited = delegate { };

        /// <summary>
        /// Becomes true when C_Init ends, even if some platforms failed to initialize; InitFriends
        /// does nothing before that.
        /// </summary>
        public bool isInited { get; private set; }
        public bool friendsInited { get; private set; }

        public IEnumerable<SocialBase> initedSocials
        {
            get
            {
                return SocialPlatforms.GetSocials().Where(s => s.isInitialized);
            }
        }

        public IEnumerable<SocialBase> loggedSocials
        {
            get
            {
                return initedSocials.Where(s => s.isLoggedIn);
            }
        }

        /// <summary>
        /// Friend ids per platform, filled by C_UpdateFriends; allFriends joins all the arrays
        /// without removing duplicates.
        /// </summary>
        readonly Dictionary<SocialPlatformInfo, string[]> _friends = new Dictionary<SocialPlatformInfo, string[]>();

        public IEnumerable<string> allFriends
        {
            get
            {
                return _friends.SelectMany(p => p.Value);
            }
        }

        [SerializeField]
        float _maxInitTime = 10;

        void Awake()
        {
            if (this.CheckGlobalInstance(ref _instance))
            {
                this.StartCoroutine(C_Init);
            }
        }

        IEnumerator C_Init()
        {
            // There is one deadline for all platforms, not one per platform. With _maxInitTime 10
            // and a start at time 3, every wait ends at time 13, so once a slow platform uses up
            // the time the remaining ones are not waited for.
            var maxTime = Time.time + _maxInitTime;
            foreach (var social in SocialPlatforms.GetSocials())
            {
                while (!social.isInitialized && Time.time < maxTime)
                {
                    yield return 0;
                }
            }
            // Initialization still completes after a timeout; the platforms that did not
            // initialize are only logged by name.
            if (SocialPlatforms.GetSocials().Any(s => !s.isInitialized))
            {
                Debug.LogError("Can't initialize platforms: " + SocialPlatforms.GetSocials().Where(s => !s.isInitialized).PrintAll(s => s.info.name));
            }
            isInited = true;
            socialsInited.SafeInvoke();
            InitFriends();
        }

        void InitFriends()
        {
            // Login or logout events that arrive before C_Init finishes are ignored here; C_Init
            // calls this itself at the end, so the first refresh still happens.
            if (isInited)
            {
                this.RestartCoroutine(C_UpdateFriends);
            }
        }

        IEnumerator C_UpdateFriends()
        {
            // Platforms are queried one after another, and friendsInited stays false until the
            // last of them has answered.
            friendsInited = false;
            _friends.Clear();
            foreach (var social in SocialPlatforms.GetSocials())
            {
                if (social.isInitialized && social.isLoggedIn)
                {
                    string[] friends = null;
                    // A null answer becomes an empty array so the wait below can end, because null
                    // is the marker for "not answered yet".
                    social.GetFriends(ids => friends = ids ?? new string[0]);
                    while (friends == null)
                    {
                        yield return 0;
                    }
                    _friends.Add(social.info, friends);
                }
            }
            friendsInited = true;
            friendsUpdated.SafeInvoke();
        }

        void OnEnable()
        {
            SocialBase.loggedIn += OnLoggedIn;
            SocialBase.loggedOut += OnLoggedOut;
        }

        void OnDisable()
        {
            SocialBase.loggedIn -= OnLoggedIn;
            SocialBase.loggedOut -= OnLoggedOut;
        }

        /// <summary>
        /// The platform argument is not used; a login or logout refreshes friends for every
        /// platform.
        /// </summary>
        void OnLoggedIn(SocialPlatformInfo info)
        {
            InitFriends();
        }

        void OnLoggedOut(SocialPlatformInfo info)
        {
            InitFriends();
        }

        public Coroutine ShowLoadScreen()
        {
            return GUIPopups.instance.Show(_loadingPopup);
        }

        public Coroutine HideLoadScreen()
        {
            return GUIPopups.instance.Hide(_loadingPopup);
        }

        public string[] GetFriends(SocialPlatformInfo info)
        {
            // A null lookup result becomes an empty array, so callers need no null check.
            return _friends.GetValue(info) ?? new string[0];
        }

        /// <summary>
        /// Calling this twice gives the same result: with encodeKey "ab", the id "123" becomes
        /// "ab:123", and "ab:123" is returned unchanged.
        /// </summary>
        public static string EncodeId(string id, GameSocialPlatformInfo platformInfo)
        {
            var idPrefix = platformInfo.encodeKey + ":";
            return id.StartsWith(idPrefix, StringComparison.Ordinal) ? id : (idPrefix + id);
        }

        public static string DecodeId(string id, GameSocialPlatformInfo platformInfo)
        {
            // Strips the key and the colon: "ab:123" with key "ab" drops 3 characters and gives
            // "123". An id without the prefix gives an empty string.
            return IsPlatformId(id, platformInfo) ? id.Remove(0, platformInfo.encodeKey.Length + 1) : string.Empty;
        }

        public static bool IsPlatformId(string id, GameSocialPlatformInfo platformInfo)
        {
            // The match is ordinal and case-sensitive. The trailing colon stops key "a" from
            // matching an id such as "ab:1".
            return id.StartsWith(platformInfo.encodeKey + ":", StringComparison.Ordinal);
        }

        public static GameSocialPlatformInfo FindPlatformInfo(string id)
        {
            // Returns the first platform, in DB order, whose prefix matches the id, or null when
            // none does.
            return DB.GetItems<GameSocialPlatformInfo>().FirstOrDefault(p => IsPlatformId(id, p));
        }
    }

    [DBText("Title")]
    [DBText("Connect")]
    [Vellatix.NGUI.DBSprite]
    public class GameSocialPlatformInfo : SocialPlatformInfo
    {
        public int priority;
        /// <summary>
        /// This is the prefix used by EncodeId, DecodeId and IsPlatformId, so FindPlatformInfo can
        /// only tell platforms apart when their keys differ.
        /// </summary>
        public string encodeKey;
        public bool canLoginManually;
        public bool canLogoutManually;
        public Color color = Color.white;
        public Color fontColor = Color.white;
    }

    public static class GameSocialUtils
    {
        public static SocialMenuElementInfo[] GetSocialMenuElements(this GameSocialPlatformInfo info)
        {
            // The Get methods go through CachedQueries.Query, keyed on info, with the matching
            // Find method as the getter. The Find methods read the DB on every call.
            Func<GameSocialPlatformInfo, SocialMenuElementInfo[]> getter = FindSocialMenuElements;
            return CachedQueries.Query(info, getter);
        }

        public static SocialMenuElementInfo[] FindSocialMenuElements(this GameSocialPlatformInfo info)
        {
            return DB.GetItems<SocialMenuElementInfo>().Where(e => e.enabled && e.platform == info).ToArraySorted(e => e.priority);
        }

        public static SocialMenuElementInfo[] GetAlwaysAvailableSocialMenuElements(this GameSocialPlatformInfo info)
        {
            Func<GameSocialPlatformInfo, SocialMenuElementInfo[]> getter = FindAlwaysAvailableSocialMenuElements;
            return CachedQueries.Query(info, getter);
        }

        public static SocialMenuElementInfo[] FindAlwaysAvailableSocialMenuElements(this GameSocialPlatformInfo info)
        {
            // Uses the same filter as FindSocialMenuElements plus alwaysAvailable, so the result
            // is a subset of that list and is also ordered by priority.
            return DB.GetItems<SocialMenuElementInfo>().Where(e => e.enabled && e.alwaysAvailable && e.platform == info).ToArraySorted(e => e.priority);
        }
    }
}
