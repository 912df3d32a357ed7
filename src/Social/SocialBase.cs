/*
 * Base for a social platform component that broadcasts login lifecycle events. Awake fetches the
 * platform info and the sibling SocialComponents, and Start then calls Initialize for the
 * subclass. Subclasses report login, failure and logout through the protected handlers, which
 * notify each component first and then raise the matching static event with info. SaveData and
 * LoadData pass info.settings to overridable hooks.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Social {
    public abstract partial class SocialBase : MonoBehaviour {
        public static event Action<SocialPlatformInfo> loggedIn;
        public static event Action<SocialPlatformInfo> loggedOut;
        public static event Action<SocialPlatformInfo> loginFailed;
        public static event Action<SocialPlatformInfo> initialized;
        
        private SocialComponent[] _components;

        public SocialPlatformInfo info { get; private set; }
        public bool isInitialized { get; private set; }

        /// <summary>
        /// Awake runs before Start, so info and _components are ready before Initialize; the array
        /// is captured once, so components added later are not notified.
        /// </summary>
        private void Awake() {
            info = gameObject.GetDBItem<SocialPlatformInfo>();
            _components = GetComponents<SocialComponent>();
        }

        private void Start() {
            Initialize();
        }

        protected virtual void Initialize() {}

        protected virtual void OnInitialized() {
            // This guard makes initialized fire at most once per instance.
            if (isInitialized) return;
            isInitialized = true;
            initialized.SafeInvoke(info);
        }

        /// <summary>
        /// Hooks write into the settings hash first, and UpdateSettings is called on info
        /// afterwards.
        /// </summary>
        protected void SaveData() {
            Hash settings = info.settings;
            OnSaveData(settings);
            info.UpdateSettings();
        }

        protected virtual void OnSaveData(Hash settings) {}
        
        protected void LoadData() {
            Hash settings = info.settings;
            OnLoadData(settings);
        }
        
        protected virtual void OnLoadData(Hash settings) {}
        
        protected void CheckLogin() {
            if (!isLoggedIn) {
                throw new UnityException("User is not logged in");
            }
        }
        
        protected virtual void OnLoggedIn() {
            _components.ForEach(c => c.OnLogin());
            loggedIn.SafeInvoke(info);
        }

        protected virtual void OnLoginFailed() {
            _components.ForEach(c => c.OnLoginFailed());
            loginFailed.SafeInvoke(info);
        }

        protected virtual void OnLoggedOut() {
            _components.ForEach(c => c.OnLogout());
            loggedOut.SafeInvoke(info);
        }
        
        public virtual void GetFriends(Action<string[]> completed) {
            CheckLogin();
            // The base answers synchronously with an empty array once the login check passes; when
            // logged out, CheckLogin throws and completed is never called.
            completed(new string[]{});
        }

        public virtual IDictionary<string, object> GetFriendData(string id) {
            return new Hash {
                {"id", id}
            };
        }
    }
}
