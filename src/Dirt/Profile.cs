/*
 * Holds the player's profile as one global component. It waits for a device identifier to get the
 * profile token and default user name, and counts local sessions in its settings. On Reload it
 * copies server profile data into its own fields, then passes the same data to every
 * IProfileLoader found among its children. Loaders, bikes and riders are gathered only once
 * AppModules reports full init progress, so a Reload before that reaches no loaders. Rating values
 * are read live from GlobalRankedLevels.
 */
using Vellatix.Json;
using Vellatix.Social;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class Profile : MonoBehaviour
    {
        private static Profile _instance;
        private DBItem _info;
        private ProfileBikes _bikes;
        private ProfileRiders _riders;

        public int minUserNameLength = 3;

        public int maxUserNameLength = 25;

        public GameCounterInfo levelInfo;
        public CounterLevelInfo proAccountLevelInfo;
        public GameCurrencyInfo fuelInfo;
        public CountryInfo defaultCountry;
        public SettingInfo languageSettingInfo;

        public static Profile instance
        {
            get
            {
                return Profile._instance;
            }
        }

        public string profileToken
        {
            get
            {
                return this._profileToken;
            }
        }

        public bool hasProfileToken
        {
            get
            {
                return !string.IsNullOrEmpty(this._profileToken);
            }
        }

        public string defaultUserName
        {
            get;
            private set;
        }

        public string userName
        {
            get
            {
                return this._userName;
            }
        }

        public AvatarInfo userAvatarInfo
        {
            get
            {
                return this._userAvatarInfo;
            }
        }

        public ProfileBackgroundInfo profileBackgroundInfo
        {
            get
            {
                return this._profileBackgroundInfo;
            }
        }

        public ProfileAnimationInfo profileAnimationInfo
        {
            get {
                return _profileAnimationInfo;
            }
        }

        public SmilePackInfo smilesPackInfo
        {
            get
            {
                return this._smilesPackInfo;
            }
        }

        public int serverSessionsCount
        {
            get
            {
                return this._serverSessionsCount;
            }
        }

        public int localSessionsCount
        {
            get
            {
                return this._localSessionsCount;
            }
        }

        /// <summary>
        /// Only the newline character is yielded, so filtering user names by this sequence removes
        /// line breaks and nothing else.
        /// </summary>
        public IEnumerable<char> userNameIgnoredChars
        {
            get
            {
                yield return '\n';
            }
        }

        /// <summary>
        /// Builds a new BikeData from ProfileBikes on every read. _bikes is set only at the end of
        /// C_WaitModules, so reading this earlier throws a NullReferenceException.
        /// </summary>
        public BikeData bikeData
        {
            get
            {
                return this._bikes.CreateBikeData();
            }
        }

        public RiderData riderData
        {
            get
            {
                return this._riders.CreateRiderData();
            }
        }

        /// <summary>
        /// _info must be set here because OnEnable, which Unity calls after Awake, subscribes
        /// OnReloadSettings, and that method reads it. The default country stands in until the
        /// first Reload, and the two coroutines run side by side.
        /// </summary>
        private void Awake()
        {
            this._info = this.GetDBItem();
            this.CheckGlobalInstance(ref Profile._instance);
            MonoBehaviourUtils.RestartCoroutine(this, C_LoadProfileToken);
            this._countryInfo = this.defaultCountry;
            MonoBehaviourUtils.RestartCoroutine(this, C_WaitModules);
        }

        private IEnumerator C_WaitModules()
        {
            AppModules modules = GetComponent<AppModules>();
            // Polls once per frame until init progress reaches 1.0. Nothing below runs until then,
            // so no loaders, bikes or riders exist before that.
            while (modules.initProgress < 1.0f)
            {
                yield return null;
            }
            // _loaders is static and shared by all instances, so it is cleared before being
            // refilled from each child's IProfileLoader components.
            _loaders.Clear();
            this.transform.ForEachChildren(delegate(Transform child)
            {
                child.gameObject.GetMoreInterfaceComponents<IProfileLoader>(_loaders);
            });
            this._bikes = this.GetComponentInChildren<ProfileBikes>();
            this._riders = this.GetComponentInChildren<ProfileRiders>();
        }

        private IEnumerator C_LoadProfileToken()
        {
            // Token and default name are cleared first so hasProfileToken reads false until the
            // identifier answers. The loop then polls once per frame.
            this._profileToken = null;
            this.defaultUserName = null;

            ProfileUniqueIdentifier profileIdentifier = AppModules.GetInstance<ProfileUniqueIdentifier>();
            while (!profileIdentifier.CanGetIdientifier())
            {
                yield return null;
            }
            this._profileToken = profileIdentifier.GetIdentifier();
            this.defaultUserName = profileIdentifier.GetDefaultName();
        }

        private void OnEnable()
        {
            App.reloadSettings += this.OnReloadSettings;
        }

        private void OnDisable()
        {
            App.reloadSettings -= this.OnReloadSettings;
        }

        /// <summary>
        /// Each raise of App.reloadSettings counts one local session: a stored value of 4 becomes 5
        /// and is written back at once through Save.
        /// </summary>
        private void OnReloadSettings()
        {
            Hash settings = this._info.settings;
            this._localSessionsCount = settings.GetInt32("localSessions", 0) + 1;
            this.Save();
        }

        /// <summary>
        /// Writes the count into the settings hash and calls UpdateSettings(true), so the next
        /// OnReloadSettings reads the new total.
        /// </summary>
        private void Save()
        {
            Hash settings = this._info.settings;
            settings.Set("localSessions", this._localSessionsCount);
            this._info.UpdateSettings( true );
        }

        public IEnumerable<string> GetIdentities()
        {
            // Yields the token even while it is still null, before C_LoadProfileToken finishes.
            yield return this.profileToken;
        }

        public IEnumerable<string> GetSocialIds()
        {
            foreach (SocialBase social in GameSocial.instance.loggedSocials)
            {
                // The cast throws InvalidCastException for a logged social whose info is not a
                // GameSocialPlatformInfo.
                yield return GameSocial.EncodeId(social.playerId, (GameSocialPlatformInfo)social.info);
            }
        }

        private static readonly List<IProfileLoader> _loaders = new List<IProfileLoader>();

        private string _userName;
        private int _localSessionsCount;
        private AvatarInfo _userAvatarInfo;
        private ProfileBackgroundInfo _profileBackgroundInfo;
        private ProfileAnimationInfo _profileAnimationInfo;
        private SmilePackInfo _smilesPackInfo;
        private int _serverSessionsCount;
        private string _profileToken;
        private CountryInfo _countryInfo;
        private string _regionCode;

        public CountryInfo country
        {
            get
            {
                return this._countryInfo;
            }
        }

        public string regionCode
        {
            get
            {
                return this._regionCode;
            }
        }

        /// <summary>
        /// The global rating, kept by GlobalRankedLevels.
        /// </summary>
        public int rating
        {
            get
            {
                return AppModules.GetInstance<GlobalRankedLevels>().globalRating;
            }
        }

        public int maxRating
        {
            get { return AppModules.GetInstance<GlobalRankedLevels>().maxRating; }
        }

        /// <summary>
        /// Recomputed from rating on every read, so it follows GlobalRankedLevels without caching.
        /// </summary>
        public PlayerRankInfo currentRankInfo
        {
            get
            {
                return PlayerRankUtils.GetRank(this.rating);
            }
        }

        /// <summary>
        /// Profile's own fields are set before any loader runs. When no CountryInfo is found for
        /// countryCode, defaultCountry is used. A missing userName takes defaultUserName, which is
        /// still null if the token coroutine has not finished. Avatar, background and animation
        /// fall back to free items picked by hashing the server id, so the same id and item lists
        /// give the same picks. reset is not used here; it is only forwarded to each loader.
        /// </summary>
        public void Reload(bool reset, ServerProfileData data)
        {
            string countryCode = data.GetString("countryCode", null);
            this._countryInfo = DB.GetItem<CountryInfo>(countryCode) ?? defaultCountry;
            this._regionCode = data.GetString("regionCode", null);
            this._userName = data.GetString("userName", this.defaultUserName);
            string serverId = data.id;
            IDictionary<string, object> jsonData = data.data;
            this._userAvatarInfo = jsonData.GetAvatarOrDefault(serverId);
            this._profileBackgroundInfo = jsonData.GetBackgroundOrDefault(serverId);
            this._profileAnimationInfo = jsonData.GetAnimationOrDefault(serverId);
            this._smilesPackInfo = jsonData.GetSmilesPackOrDefault(serverId);
            this._serverSessionsCount = data.GetInt32("sessionsCount", 0);
            foreach ( IProfileLoader loader in _loaders )
            {
                loader.Reload( reset, data );
            }
            Debug.Log("Profile loaded into " + _loaders.Count + " loaders: " + Vellatix.Text.PrintUtils.PrintAll(_loaders, l => l.name));
        }
    }
}
