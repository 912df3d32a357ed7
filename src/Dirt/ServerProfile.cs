/*
 * Logs the player into the game server and keeps the resulting profile data, raising static events
 * around each stage. Login starts the C_Login coroutine, which waits for a profile token and
 * social setup, checks for the best network region, sends identities, build info and region pings,
 * and on success syncs server time, stores the version, ban flag and profile data, and reloads
 * Profile. Listeners see beforeProfileChanged, profileChanged, loggedInResult and loggedIn in that
 * order, or loginFailed. _isRelogin marks an attempt in progress; SyncChanges and ReloadProfile
 * later merge and reapply changes, and GetProfileData hands out the data.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
    public class ServerProfile : MonoBehaviour
    {
        const char ItemChar = '@';

        /// <summary>
        /// Static backing delegates, so subscribers are shared by every instance and stay until
        /// removed; the methods below raise them through CommonUtils.SafeInvoke.
        /// </summary>
        private static Action beforeProfileChangedField;
        private static Action profileChangedField;
        private static Action<DBItem> itemChangedField;
        private static Action<IDictionary<string, object>> loggedInResultField;
        private static Action loggedInField;
        private static Action loginFailedField;
        private static Action loggedOutField;
        private static Action serverTimeSyncField;

        public static event Action beforeProfileChanged
        {
            add { beforeProfileChangedField += value; }
            remove { beforeProfileChangedField -= value; }
        }

        public static event Action profileChanged
        {
            add { profileChangedField += value; }
            remove { profileChangedField -= value; }
        }

        public static event Action<DBItem> itemChanged
        {
            add { itemChangedField += value; }
            remove { itemChangedField -= value; }
        }

        public static event Action<IDictionary<string, object>> loggedInResult
        {
            add { loggedInResultField += value; }
            remove { loggedInResultField -= value; }
        }

        public static event Action loggedIn
        {
            add { loggedInField += value; }
            remove { loggedInField -= value; }
        }

        public static event Action loginFailed
        {
            add { loginFailedField += value; }
            remove { loginFailedField -= value; }
        }

        public static event Action loggedOut
        {
            add { loggedOutField += value; }
            remove { loggedOutField -= value; }
        }

        public static event Action serverTimeSync
        {
            add { serverTimeSyncField += value; }
            remove { serverTimeSyncField -= value; }
        }

        /// <summary>
        /// Server command descriptors, each passed to GameServer.instance.CreateCommand by its
        /// matching method.
        /// </summary>
        public GameServerCommandInfo loginCommand = null;
        public GameServerCommandInfo getServerTimeCommand = null;

        public GameServerCommandInfo changeUserNameCommand = null;
        public GameServerCommandInfo changeUserAvatarCommand = null;
        public GameServerCommandInfo changeUserBackgroundCommand = null;
        public GameServerCommandInfo changeUserAnimationCommand = null;
        public GameServerCommandInfo changeUserSmilePackCommand = null;

        /// <summary>
        /// _isRelogin is true while C_Login runs and makes Login(false) return null; _isLoggedIn
        /// turns true only after the server accepts the login.
        /// </summary>
        bool _isRelogin = false;
        bool _isLoggedIn = false;

        /// <summary>
        /// 0 before any attempt, -1 while an attempt runs or after one fails, then the version the
        /// server reported.
        /// </summary>
        int _serverAppVersion = 0;

        public bool isLoggedIn
        {
            get
            {
                return _isLoggedIn;
            }
        }

        /// <summary>
        /// Set on the first successful login; nothing here clears it, and Logout leaves profileData
        /// in place as well.
        /// </summary>
        public bool hasData
        {
            get;
            private set;
        }

        public ServerProfileData profileData
        {
            get;
            private set;
        }

        public bool isRelogin
        {
            get
            {
                return _isRelogin;
            }
        }

        public int appVersion
        {
            get
            {
                return _serverAppVersion;
            }
        }

        /// <summary>
        /// Reads profileData, which stays null until a login succeeds.
        /// </summary>
        public string serverId
        {
            get
            {
                return profileData.id;
            }
        }

        /// <summary>
        /// Round-trip query time of the last successful time sync, rounded to whole seconds: 1.6
        /// gives 2, 0.3 gives 0.
        /// </summary>
        public int serverPing
        {
            get;
            private set;
        }

        /// <summary>
        /// Read from the profile's banned flag; a banned profile still completes login and is only
        /// logged.
        /// </summary>
        public bool banned
        {
            get;
            private set;
        }

        public Coroutine Login(bool force)
        {
            // Without force, a second call during an attempt is refused with null rather than
            // starting over.
            if (_isRelogin && !force)
            {
                Debug.LogWarning("Already relogin");
                return null;
            }

            return this.RestartCoroutine(C_Login);
        }

        public void Logout()
        {
            // Stopping the coroutine mid-attempt would leave _isRelogin set, so listeners get
            // loginFailed first and the flag is cleared before loggedOut.
            this.StopCoroutine(C_Login);

            _isLoggedIn = false;

            if (_isRelogin)
            {
                CommonUtils.SafeInvoke(loginFailedField);

                _isRelogin = false;
            }

            CommonUtils.SafeInvoke(loggedOutField);
        }

        IEnumerator C_Login()
        {
            _isLoggedIn = false;
            _isRelogin = true;
            _serverAppVersion = -1;

            var app = App.instance;
            var profile = Profile.instance;
            var gameSocial = AppModules.GetInstance<GameSocial>();

            Debug.Log("Wait for profile token");

            // Each yield of 0 waits one frame, so these loops poll until the condition holds.
            while (!profile.hasProfileToken)
            {
                yield return 0;
            }

            // Called once after each completed stage of the connection.
            GameServerConnectSteps.AddStep();

            Debug.Log("Wait for social initializing");

            while (!gameSocial.isInited)
            {
                yield return 0;
            }

            GameServerConnectSteps.AddStep();

            Debug.Log("Wait for ping regions");

            var networkHelper = AppModules.GetInstance<GameNetworkHelper>();
            // bestRegionCode is read only after the region check has finished.
            yield return networkHelper.CheckBestRegion();
            var bestRegion = networkHelper.bestRegionCode.ToString();

            Debug.Log("Best photon region: " + bestRegion);

            GameServerConnectSteps.AddStep();

            var platformHelper = AppModules.GetInstance<CurrentPlatformHelper>();
            var loginOptions = platformHelper.loginOptions;

            var command = GameServer.instance.CreateCommand(loginCommand);
            var data = command.data;

            // Login payload: identities, social ids, platform login options, default user name,
            // device and platform, then build info and the best region.
            data.Set("ids", profile.GetIdentities().ToArray());
            data.Set("socialIds", profile.GetSocialIds().ToArray());
            data.Set("loginOptions", loginOptions);
            data.Set("defaultUserName", profile.defaultUserName);
            data.Set("deviceName", SystemInfo.deviceModel);
            data.Set("platform", Application.platform.ToString());

            var buildInfo = app.buildInfo;

            data.Set("platformInfo", buildInfo.platformInfo);
            data.Set("majorVersion", buildInfo.majorVersion);
            data.Set("bestRegionCode", bestRegion);

            // Maps each available region's code string to its measured ping.
            var regionsPing = data.GetChildOrCreate("regionsPing");

            foreach (var region in PhotonNetwork.networkingPeer.AvailableRegions)
            {
                regionsPing.Set(region.Code.ToString(), region.Ping);
            }

            Debug.Log("Wait for server login");

            yield return command.start();
            
            // Reached on success and failure alike, since the command's result is checked only
            // below.
            GameServerConnectSteps.AddStep();

            var result = command.result;

            if (command.GetResultFlag())
            {
                // A first sync from the login reply, falling back to local time when
                // serverDateTime is missing; SyncServerTime then corrects it for network delay.
                SyncTime.serverTimer.Sync(result.GetDateTime("serverDateTime", DateTime.Now));

                yield return SyncServerTime();

                GameServerConnectSteps.AddStep();

                // A missing version defaults to the client's own major version, so the two compare
                // equal.
                var serverAppVersion = result.GetInt32("version", buildInfo.majorVersion);
                var currAppVersion = buildInfo.majorVersion;

                Debug.Log("Current app version: " + currAppVersion);
                Debug.Log("Server application version : " + serverAppVersion);

                _serverAppVersion = serverAppVersion;

                // Profile fields come from the profileData child, while the id sits at the top
                // level of the reply and is empty when absent.
                profileData = new ServerProfileData(result.GetChildOrCreate("profileData"));
                profileData.id = result.GetString("id", string.Empty);

                Debug.Log("Profile id: " + serverId);

                banned = profileData.GetBool("banned", false);

                if (banned)
                {
                    Debug.LogWarning("Profile banned");
                }

                // beforeProfileChanged fires while the old state is still in place; _isLoggedIn is
                // set before Profile.Reload so GetProfileData already returns the new data during
                // the reload.
                CommonUtils.SafeInvoke(beforeProfileChangedField);

                _isLoggedIn = true;
                hasData = true;

                Profile.instance.Reload(true, profileData);

                CommonUtils.SafeInvoke(profileChangedField);

                GameServerConnectSteps.AddStep();
            }

            // Cleared before any event fires, so a handler may call Login(false) again.
            _isRelogin = false;

            if (_isLoggedIn)
            {
                // loggedInResult receives the whole server reply before the plain loggedIn event.
                CommonUtils.SafeInvoke(loggedInResultField, result);
                CommonUtils.SafeInvoke(loggedInField);
            }
            else
            {
                // Reached when the command reports failure; profileData and hasData keep whatever
                // a previous login left.
                CommonUtils.SafeInvoke(loginFailedField);
            }            
        }

        /// <summary>
        /// Sends the new name and returns the command's coroutine; the reply is not inspected here
        /// and profileData is not updated by this method.
        /// </summary>
        public Coroutine ChangeUserName(string userName)
        {
            var command = GameServer.instance.CreateCommand(changeUserNameCommand);

            command.data.Set("userName", userName);

            return command.start();
        }

        /// <summary>
        /// Like ChangeUserName, but the payload's item key holds the chosen database item; the next
        /// three methods follow the same pattern.
        /// </summary>
        public Coroutine ChangeUserAvatar(AvatarInfo item)
        {
            var command = GameServer.instance.CreateCommand(changeUserAvatarCommand);

            command.data.Set("item", item);

            return command.start();
        }

        public Coroutine ChangeUserBackground(ProfileBackgroundInfo item)
        {
            var command = GameServer.instance.CreateCommand(changeUserBackgroundCommand);

            command.data.Set("item", item);

            return command.start();
        }

        public Coroutine ChangeUserAnimation(ProfileAnimationInfo item)
        {
            var command = GameServer.instance.CreateCommand(changeUserAnimationCommand);

            command.data.Set("item", item);

            return command.start();
        }

        public Coroutine ChangeUserSmilePack(SmilePackInfo item)
        {
            var command = GameServer.instance.CreateCommand(changeUserSmilePackCommand);

            command.data.Set("item", item);

            return command.start();
        }

        public Coroutine SyncServerTime()
        {
            var command = GameServer.instance.CreateCommand(getServerTimeCommand);

            // Runs when the command completes; only a successful reply touches serverPing, the
            // timer or the serverTimeSync event.
            command.callback = () =>
            {
                if (command.GetResultFlag())
                {
                    var time = command.result.GetDateTime("serverDateTime", DateTime.Now);

                    var queryTime = command.options.GetSingle("queryTime", 0);

                    serverPing = Mathf.RoundToInt(queryTime);

                    // Half the round trip is taken as the one-way delay: with queryTime 0.3 the
                    // server time gets 0.15 seconds added.
                    var queryTimespan = TimeSpan.FromSeconds(queryTime / (double)2);

                    Debug.Log("Query time: " + queryTimespan.TotalSeconds);

                    SyncTime.serverTimer.Sync(time + queryTimespan);

                    CommonUtils.SafeInvoke(serverTimeSyncField);
                }
            };

            return command.start();
        }

        /// <summary>
        /// Merges changes into profileData without reapplying them; ReloadProfile pushes them to
        /// Profile. Returns false when not logged in or given null, true otherwise, including for
        /// an empty change set, which changes nothing.
        /// </summary>
        public bool SyncChanges(IDictionary<string, object> data)
        {
            if (!isLoggedIn)
            {
                Debug.LogError("Not logged in");

                return false;
            }

            if (data == null)
            {
                Debug.LogError("No data for sync");

                return false;
            }

            if (data.Count == 0)
            {
                return true;
            }

            profileData.SetChanges(data);

            return true;
        }

        public void ReloadProfile()
        {
            // Same event bracket as a login, but Profile.Reload receives false instead of true,
            // and profileData must already exist.
            CommonUtils.SafeInvoke(beforeProfileChangedField);

            Profile.instance.Reload(false, profileData);

            CommonUtils.SafeInvoke(profileChangedField);
        }

        /// <summary>
        /// Falls back to a new ServerProfileData over a new Hash when the module is missing or not
        /// logged in, so callers always get an object, not shared with the logged-in data.
        /// </summary>
        public static ServerProfileData GetProfileData()
        {
            var instance = AppModules.GetInstance<ServerProfile>();

            if (instance == null)
            {
                Debug.LogError("No server profile");

                return new ServerProfileData(new Hash());
            }

            if (!instance.isLoggedIn)
            {
                Debug.LogError("Not logged in");

                return new ServerProfileData(new Hash());
            }

            return instance.profileData;
        }
    }
}
