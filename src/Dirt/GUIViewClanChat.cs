/*
 * Chat screen view that reads history state, online count and messages from the ClanChat module on
 * every access. It refreshes when the current clan, its data, the online status or the messages
 * change.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt {
    public class GUIViewClanChat : GUIView
    {
        public ClanChat module { get { return AppModules.GetInstance<ClanChat>(); } }

        public bool historyLoaded { get { return module.historyLoaded; } }
        public int onlineMemberCount { get { return module.onlineMemberCount; } }
        public List<IChatMessage> messages { get { return module.messages; } }

        private string _messageText;
        public string messageText {
            get { return _messageText; }
            // Each assignment refreshes the view, including the clear after a message is sent.
            set {
                _messageText = value;
                OnBehaviourUpdated();
            }
        }

        void OnEnable() {
            Clans.currentClanChanged += OnBehaviourUpdated;
            Clans.currentClanDataChanged += OnBehaviourUpdated;
            ClanChat.onlineChanged += OnBehaviourUpdated;
            ClanChat.messagesChanged += OnBehaviourUpdated;
        }

        void OnDisable() {
            Clans.currentClanChanged -= OnBehaviourUpdated;
            Clans.currentClanDataChanged -= OnBehaviourUpdated;
            ClanChat.onlineChanged -= OnBehaviourUpdated;
            ClanChat.messagesChanged -= OnBehaviourUpdated;
        }

        public void SendChatMessage() {
            // The text is handed to the module before the field is emptied, and the clear goes
            // through the setter, which refreshes the view.
            module.SendChatMessage(messageText);
            messageText = string.Empty;
        }
    }
}
