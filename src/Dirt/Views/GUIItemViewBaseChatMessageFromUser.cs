/*
 * Base item view for a chat message sent by a user. It exposes the message's ids and creation time
 * and resolves the sender through UserDataCache.
 */
using System;
using Vellatix.DBHandlers;
using Vellatix.Dirt.ChatMessages;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewBaseChatMessageFromUser : GUIItemView
    {
        public BaseUserMessage messageData { get { return this.GetItem<BaseUserMessage>(); } }
        public string clanId { get { return messageData.clanId; } }
        public string userId { get { return messageData.userId; } }
        public DateTime createdAt { get { return messageData.createdAt; } }
        /// <summary>
        /// Computed on each read from the server-synchronized timer, measured from the message's
        /// creation time.
        /// </summary>
        public float secondsElapsed { get { return SyncTime.serverTimer.GetElapsedSeconds(createdAt); } }

        /// <summary>
        /// This can be null until the cache holds the user; the dataChanged subscription refreshes
        /// the view when the cache changes.
        /// </summary>
        public IUserData userData { get { return AppModules.GetInstance<UserDataCache>().GetData(userId, true); } }
        public bool hasUserData { get { return userData != null; } }

        public bool isLocalPlayerMessage { get { return AppModules.GetInstance<ServerProfile>().serverId == userId; } }

        void OnEnable() {
            UserDataCache.dataChanged += OnBehaviourUpdated;
        }

        void OnDisable() {
            UserDataCache.dataChanged -= OnBehaviourUpdated;
        }
    }
}
