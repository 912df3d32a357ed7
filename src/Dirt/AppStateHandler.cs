/*
 * This component derives a coarse application state from the game server and the profile login
 * status, and raises a static event only when that state changes. While enabled, it re-evaluates
 * after each server init, server state change, login, failed login and logout. Start performs the
 * first evaluation, so the event can fire before any of those notifications arrive.
 */
#region Using Directives

using System;
using Vellatix.Dirt.Server;
using Vellatix.Server;
using UnityEngine;

#endregion

namespace Vellatix.Dirt
{
    public class AppStateHandler : MonoBehaviour
    {
        #region Public Static Members

        public static event Action<AppState> appStateChanged;

        #endregion

        #region Private Members

        /// <summary>
        /// This is the last state that was broadcast. It starts as default(AppState), so if the
        /// first refresh returns that same value, no event is raised.
        /// </summary>
        private AppState _state;

        #endregion

        #region MonoBehaviour

        private void Start()
        {
            RefreshAppState();
        }

        #endregion

        #region Public Members

        public void RefreshAppState()
        {
            var state = GetState();

            if (_state != state)
            {
                _state = state;
                appStateChanged.SafeInvoke(_state);
            }
        }   

        /// <summary>
        /// The checks run in order: an uninitialised or connecting server, or a relogin in
        /// progress, gives ServerConnecting even if the link is also down. Only after that does a
        /// missing connection or login give ServerDisconnected.
        /// </summary>
        public AppState GetState()
        {
            var server = GameServer.instance;
            var profileServer = AppModules.GetInstance<ServerProfile>();

            if (!server.isInited || server.connecting || profileServer.isRelogin)
            {
                return AppState.ServerConnecting;
            }

            if (!server.connected || !profileServer.isLoggedIn)
            {
                return AppState.ServerDisconnected;
            }

            return AppState.Ready;
        }

        #endregion

        #region Private Members

        private void OnEnable()
        {
            global::Vellatix.Server.ServerBase.inited += RefreshAppState;
            global::Vellatix.Server.ServerBase.stateChanged += RefreshAppState;

            ServerProfile.loggedIn += RefreshAppState;
            ServerProfile.loginFailed += RefreshAppState;
            ServerProfile.loggedOut += RefreshAppState;
        }

        /// <summary>
        /// This removes exactly the handlers OnEnable added, so a disabled handler stops receiving
        /// the static server and profile events.
        /// </summary>
        private void OnDisable()
        {
            global::Vellatix.Server.ServerBase.inited -= RefreshAppState;
            global::Vellatix.Server.ServerBase.stateChanged -= RefreshAppState;

            ServerProfile.loggedIn -= RefreshAppState;
            ServerProfile.loginFailed -= RefreshAppState;
            ServerProfile.loggedOut -= RefreshAppState;
        }

        #endregion
    }
}
