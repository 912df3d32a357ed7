/*
 * Runs one platform's social menu actions. InvokeMenuElement turns an element's functionCode into
 * a MessageDelegate on that platform's SocialMenu component, caches it per element and raises
 * invokeSocialMenuElement after each call. Login, Logout and Like each show GameSocial's loading
 * popup, start the platform action, wait for the flag set by the matching callback override, and
 * then hide the popup. A completed login, and every like, requests an action reward from
 * ProfileRewards.
 */
#pragma warning disable 0618
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Server;
using Vellatix.Social;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class SocialMenu : SocialComponent
    {
        /// <summary>
        /// A delegate is built the first time an element is used and reused afterwards, even when
        /// its canInvoke is false.
        /// </summary>
        static Dictionary<SocialMenuElementInfo, MessageDelegate> _menuMethods = new Dictionary<SocialMenuElementInfo, MessageDelegate>();

        public ActionRewardInfo loginInfo;
        public ActionRewardInfo likeInfo;

        [SerializeField]
        string _applicationLikeUrl;
        [SerializeField]
        string _webLikeUrl;

        static event Action<SocialMenuElementInfo> invokeSocialMenuElement = delegate { };

        bool _loginFailed;
        bool _loginCompleted;
        bool _logoutCompleted;
        /// <summary>
        /// Set by OnApplicationPause; C_Like reads it to tell whether opening the app link sent the
        /// player out of the game.
        /// </summary>
        bool _leftApp;

        void OnApplicationPause()
        {
            _leftApp = true;
        }

        protected Coroutine GetReward(ActionRewardInfo reward)
        {
            var profileRewards = AppModules.GetInstance<ProfileRewards>();
            return profileRewards.GetActionReward(reward);
        }

        public static void InvokeMenuElement(SocialMenuElementInfo menuElement)
        {
            MessageDelegate method;
            if (!_menuMethods.TryGetValue(menuElement, out method))
            {
                var socialMenu = SocialPlatforms.GetSocialComponent<SocialMenu>(menuElement.platform);
                method = MessageDelegate.Create(socialMenu, menuElement.functionCode);
                method.Initialize(true);
                _menuMethods.Add(menuElement, method);
            }
            if (method.canInvoke)
            {
                method.Invoke();
            }
            invokeSocialMenuElement.SafeInvoke(menuElement);
        }

        public void Login()
        {
            this.RestartCoroutine(C_Login);
        }

        IEnumerator C_Login()
        {
            yield return GameSocial.instance.ShowLoadScreen();

            // The flags are reset before social.Login is called, so a callback fired during that
            // call is still seen by the wait below.
            _loginFailed = false;
            _loginCompleted = false;
            social.Login();
            while (!_loginFailed && !_loginCompleted)
            {
                yield return 0;
            }
            // On failure no reward is requested, but the popup is still hidden.
            if (_loginCompleted)
            {
                yield return GetReward(loginInfo);
            }

            yield return GameSocial.instance.HideLoadScreen();
        }

        public override void OnLogin()
        {
            _loginCompleted = true;
            base.OnLogin();
        }

        public override void OnLoginFailed()
        {
            _loginFailed = true;
            base.OnLoginFailed();
        }

        public override void OnLogout()
        {
            _logoutCompleted = true;
            base.OnLogout();
        }

        public void Logout()
        {
            this.RestartCoroutine(C_Logout);
        }

        IEnumerator C_Logout()
        {
            yield return GameSocial.instance.ShowLoadScreen();

            _logoutCompleted = false;
            social.Logout();
            // Only OnLogout ends this wait; there is no failure path.
            while (!_logoutCompleted)
            {
                yield return 0;
            }

            yield return GameSocial.instance.HideLoadScreen();
        }

        public void Like()
        {
            this.RestartCoroutine(C_Like);
        }

        IEnumerator C_Like()
        {
            yield return GameSocial.instance.ShowLoadScreen();

            _leftApp = false;
            if (!string.IsNullOrEmpty(_applicationLikeUrl))
            {
                Application.OpenURL(_applicationLikeUrl);
                // The one-second pause gives the app link time to take the player out of the game.
                // If no pause was seen by then, the web link is opened instead.
                yield return new WaitForSeconds(1f);
            }
            if (!_leftApp)
            {
                Application.OpenURL(_webLikeUrl);
            }
            _leftApp = false;
            yield return GetReward(likeInfo);

            yield return GameSocial.instance.HideLoadScreen();
        }

        public void ShowAchievements()
        {
            // These helpers call a sibling component on the same GameObject.
            this.GetComponent<SocialAchievementable>().ShowAchievements();
        }

        public void ShowLeaderboards()
        {
            this.GetComponent<SocialScorable>().ShowLeaderboards();
        }

        public void ShowQuests()
        {
            // Only logs a message; no quest screen is opened.
            Debug.Log("Show quests");
        }

        public void InviteFriends()
        {
            this.GetComponent<SocialFirends>().InviteFriends();
        }
    }
}
