/*
 * Records remote push notifications and registration outcomes for a Unity component. Awake calls
 * PlatfromInitialize, which platform subclasses override, and the subclass reports back through
 * the protected callbacks. Each registration outcome sets either registrationId or
 * registrationError, marks isInited and raises registrationCompleted. Each received payload is
 * stamped with the local receive time, kept in the list when saveNotifications is set, and
 * broadcast through remoteNotificationReceived. Both events are static, so listeners hear every
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Notifications {
    public class RemoteNotificationData {
        public DateTime time;
        public object data;
    }
    
    public abstract class RemoteNotifications : MonoBehaviour {
        public static event Action registrationCompleted;
        public static event Action<RemoteNotificationData> remoteNotificationReceived;
        
        private readonly List<RemoteNotificationData> _notifications = new List<RemoteNotificationData>();
    
        public bool saveNotifications;
        public string registrationId { get; private set; }
        public string registrationError { get; private set; }
        public bool isInited { get; private set; }
        /// <summary>
        /// Returns a read-only wrapper over the live list, so callers see later additions and
        /// ClearNotifications through the same object.
        /// </summary>
        public IEnumerable<RemoteNotificationData> notifications { get { return _notifications.AsReadOnly(); } }
        
        private void Awake() {
            PlatfromInitialize();
        }

        protected virtual void PlatfromInitialize() {}
        
        protected void OnRemoteNotificationReceived(object obj) {
            var notification = new RemoteNotificationData {
                time = DateTime.Now,
                data = obj
            };
            // Storing is optional; the event still fires when saveNotifications is false.
            if (saveNotifications) {
                _notifications.Add(notification);
            }
            remoteNotificationReceived.SafeInvoke(notification);
        }

        protected void RemoteRegistrationSucceeded(string id) {
            Debug.Log("Remote registration succeeded: " + id);
            registrationId = id;
            registrationError = null;
            isInited = true;
            registrationCompleted.SafeInvoke();
        }

        protected void RemoteRegistrationFailed(string error) {
            Debug.LogWarning("Remote registration failed: " + error);
            registrationId = null;
            registrationError = error;
            isInited = true;
            registrationCompleted.SafeInvoke();
        }

        public void ClearNotifications() {
            _notifications.Clear();
        }
    }
}
