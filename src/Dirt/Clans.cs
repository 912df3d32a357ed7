/*
 * Tracks the player's current clan and runs the server commands that create, join, leave, kick
 * from and reload it. Each action builds a command from its configured GameServerCommandInfo,
 * attaches a callback and starts it. On success, SetCurrentClan decodes the response's "clanData"
 * child into _currentClanData, and the static events tell views what changed. The login result
 * also passes through SetCurrentClan, so the current clan is set on every login. When a command
 * fails, its callback changes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Server;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
    public class Clans : MonoBehaviour
    {
        public static event System.Action currentClanChanged;
        public static event System.Action currentClanDataChanged;
        public static event System.Action<IDictionary<string, object>> reloadClandData;

        [NotNullField] public GameServerCommandInfo createClanCommand;
        [NotNullField] public GameServerCommandInfo joinClanCommand;
        [NotNullField] public GameServerCommandInfo leaveClanCommand;
        [NotNullField] public GameServerCommandInfo reloadClanCommand;
        [NotNullField] public GameServerCommandInfo loadFullClanDataCommand;
        [NotNullField] public GameServerCommandInfo kickClanMemberCommand;

        private ClanDataDetails _currentClanData;
        private bool _currentClanReloading;
        /// <summary>
        /// Each reload request sets this flag. The reload coroutine loops while it is set, so a
        /// request made during a reload causes one more pass instead of a second coroutine.
        /// </summary>
        private bool _clanDataReloadRequired;

        public IClanDataDetails currentClanData { get { return _currentClanData; } }
        public bool hasCurrentClan { get { return _currentClanData != null; } }

        void OnEnable() {
            ServerProfile.loggedInResult += OnLoggedInResult;
        }

        void OnDisable() {
            ServerProfile.loggedInResult -= OnLoggedInResult;
        }

        public void CreateClan(ClanData clanData) {
            var command = GameServer.instance.CreateCommand(createClanCommand);

            command.data.Set("clanName", clanData.name);
            command.data.Set("clanLogo", clanData.logo);
            command.data.Set("clanCountry", clanData.country);
            command.data.Set("ratingRestriction", clanData.ratingRestriction);

            command.callback += () => {
                if (command.GetResultFlag()) {
                    SetCurrentClan(command.result);
                    currentClanChanged.SafeInvoke();

                    return;
                }
            };

            command.start();
        }

        public void JoinClan(IClanData clanData) {
            var command = GameServer.instance.CreateCommand(joinClanCommand);

            command.data.Set("clanId", clanData.id);

            command.callback += () => {
                if (command.GetResultFlag()) {
                    SetCurrentClan(command.result);
                    // The cached details for the newly stored clan id are cleared, so the next
                    // details lookup does not return the entry from before the join.
                    if (_currentClanData != null)
                        AppModules.GetInstance<ClanDataDetailsCache>().ClearCacheForId(_currentClanData.id);
                    currentClanChanged.SafeInvoke();

                    return;
                }
            };

            command.start();
        }

        public void LeaveClan() {
            var command = GameServer.instance.CreateCommand(leaveClanCommand);

            command.callback += () => {
                if (command.GetResultFlag()) {
                    // The cache entry is cleared before _currentClanData is nulled, because the id
                    // is read from it.
                    if (_currentClanData != null)
                        AppModules.GetInstance<ClanDataDetailsCache>().ClearCacheForId(_currentClanData.id);
                    _currentClanData = null;
                    currentClanChanged.SafeInvoke();
                    return;
                }
            };

            command.start();
        }

        public void KickClanMember(string memberId) {
            var command = GameServer.instance.CreateCommand(kickClanMemberCommand);

            command.data.Set("memberId", memberId);

            // On success only the kicked user's cached details are cleared; the current clan is
            // not reloaded here.
            command.callback = () => {
                if (command.GetResultFlag())
                    AppModules.GetInstance<UserDataDetailsCache>().ClearCacheForId(memberId);
            };

            command.start();
        }

        public void ReloadCurrentClandData() {
            _clanDataReloadRequired = true;
            // A reload already running will see the flag and loop again, so several calls during
            // one pass produce only one extra reload.
            if (_currentClanReloading) return;

            StartCoroutine(C_ReloadClanData());
        }

        private IEnumerator C_ReloadClanData() {
            _currentClanReloading = true;

            var serverProfile = AppModules.GetInstance<ServerProfile>();

            // The loop also stops once the player is logged out. The flag is cleared at the end,
            // so a later call starts a fresh coroutine.
            while (_clanDataReloadRequired && serverProfile.isLoggedIn) {
                // Waiting one frame lets further requests made in the same frame merge into this
                // pass, because the flag is only cleared after the wait. For example, three calls
                // in one frame send one command.
                yield return 0;
                _clanDataReloadRequired = false;

                var command = GameServer.instance.CreateCommand(reloadClanCommand);

                command.callback += () => {
                    if (command.GetResultFlag()) {
                        SetCurrentClan(command.result);
                        currentClanDataChanged.SafeInvoke();
                    }
                };

                yield return command.start();
            }

            _clanDataReloadRequired = false;
            _currentClanReloading = false;
        }

        private void OnLoggedInResult(IDictionary<string, object> data) {
            SetCurrentClan(data);
            currentClanChanged.SafeInvoke();
        }

        public void SetCurrentClan(IDictionary<string, object> data) {
            // A missing "clanData" child leaves no current clan. reloadClandData is raised with
            // the child either way, so listeners receive null when the player has no clan.
            var clanData = data.GetChild<IDictionary<string, object>>("clanData", null);

            _currentClanData = null;
            if (clanData != null) {
                _currentClanData = clanData.CreateDecoding<ClanDataDetails>();
            }

            reloadClandData.SafeInvoke(clanData);
        }

        public static void MarkCurrentClanDataAsChanged() {
            currentClanDataChanged.SafeInvoke();
        }
    }
}
