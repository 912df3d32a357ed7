/*
 * Keeps the current clan's chat messages and online member set, and announces each change through
 * a static event. It listens to server chat pushes and clan events only while enabled. Each
 * incoming payload becomes a typed message chosen by its messageType code. Visible messages are
 * appended and re-sorted by creation time, and any message with a clan action runs it. Switching
 * clans clears the list, stops running loads and fetches the history again. Reloaded clan data
 * replaces the online set, while join and leave chat events change it one id at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt {
    public class ClanChat : MonoBehaviour {
        /// <summary>
        /// Codes read from the messageType field; CreateMessage returns null for any other value.
        /// </summary>
        public const int UserMessageCode = 1;
        public const int UserJoinedClanCode = 2;
        public const int UserLeftClanCode = 3;
        public const int UserJoinedChatCode = 4;
        public const int UserLeftChatCode = 5;

        public int maxMessageLength = 256;

        public GameServerCommandInfo loadChatHistoryCommand;
        public GameServerCommandInfo loadUserDataCommand;
        public GameServerCommandInfo sendChatMessageCommand;
        public GameServerMessageInfo serverChatMessage;

        public static event Action onlineChanged;
        public static event Action messagesChanged;

        /// <summary>
        /// Starts false and stays false while a history load runs; it becomes true when a load ends
        /// or when a clan change leaves no clan.
        /// </summary>
        private bool _historyLoaded;
        private HashSet<string> _onlineMembers = new HashSet<string>();
        private List<IChatMessage> _messages = new List<IChatMessage>();

        public bool historyLoaded { get { return _historyLoaded; } }
        public List<IChatMessage> messages { get { return _messages; } }
        public int onlineMemberCount { get { return _onlineMembers.Count; } }

        #region Initialization

        private void OnEnable() {
            GameServer.messageEvents.AddReceiver(serverChatMessage, OnServerChatMessage);
            Clans.currentClanChanged += OnCurrentClanChanged;
            Clans.reloadClandData += OnReloadClanData;
        }

        private void OnDisable() {
            GameServer.messageEvents.RemoveReceiver(serverChatMessage, OnServerChatMessage);
            Clans.currentClanChanged -= OnCurrentClanChanged;
            Clans.reloadClandData -= OnReloadClanData;
        }

        #endregion

        #region Interface

        public bool IsMemberOnline(string id) {
            return _onlineMembers.Contains(id);
        }

        public void LoadChatHistory() {
            // This can run alongside an earlier load; only a clan change stops loads that are
            // running.
            this.StartCoroutine(C_LoadChatHistory);
        }

        public void SendChatMessage(string text) {
            // Null, empty or too-long text returns without contacting the server; with the default
            // limit of 256, a 257-character message is dropped.
            if (string.IsNullOrEmpty(text) || text.Length > maxMessageLength)
                return;

            ServerCommand command = GameServer.instance.CreateCommand(sendChatMessageCommand);
            command.data.Set("text", text);
            command.start();
        }

        #endregion

        #region Event handlers

        private void OnServerChatMessage(GameServerMessage serverMessage) {
            IChatMessage message = CreateMessage(serverMessage.data);

            if (message != null && !message.invisible) {
                _messages.Add(message);
                // Sorting after each add keeps the list in createdAt order even when pushes arrive
                // out of order.
                _messages.Sort(x => x.createdAt);
                messagesChanged.SafeInvoke();
            }

            // This also runs for invisible messages, which is how join and leave chat events
            // update the online set without showing in the list. A null message casts to null and
            // is skipped.
            IClanChatAction clanAction = message as IClanChatAction;

            if (clanAction != null) {
                clanAction.Action();
            }

            // The flag is read from the raw payload, so it applies even to unknown message types.
            bool clanChanged = serverMessage.data.GetBool("clanChanged");

            if (clanChanged) {
                AppModules.GetInstance<Clans>().ReloadCurrentClandData();
            }
        }

        private void OnCurrentClanChanged() {
            Clans clans = AppModules.GetInstance<Clans>();
            _messages.Clear();
            // Stops any history load for the previous clan so its results cannot fill the cleared
            // list.
            StopAllCoroutines();

            if (clans.hasCurrentClan) {
                this.StartCoroutine(C_LoadChatHistory);
            } else {
                // With no clan there is nothing to fetch, so the history counts as loaded with an
                // empty list.
                _historyLoaded = true;
            }
        }

        private void OnReloadClanData(IDictionary<string, object> clanData) {
            _onlineMembers.Clear();

            if (clanData != null) {
                // A null clanData leaves the set empty, and onlineChanged still fires.
                clanData.GetEnumerable<string>("onlineMembers").ForEach(id => _onlineMembers.Add(id));
            }

            onlineChanged.SafeInvoke();
        }

        #endregion

        #region Internals

        /// <summary>
        /// Adding an id that is already there, or removing one that is absent, leaves the set
        /// unchanged but still fires onlineChanged.
        /// </summary>
        public void SetUserOnline(string id, bool online) {
            if (online)
                _onlineMembers.Add(id);
            else
                _onlineMembers.Remove(id);

            onlineChanged.SafeInvoke();
        }

        private IEnumerator C_LoadChatHistory() {
            _historyLoaded = false;

            ServerCommand command = GameServer.instance.CreateCommand(loadChatHistoryCommand);
            yield return command.start();

            // If the command fails, the old messages stay and _historyLoaded still becomes true.
            if (command.GetResultFlag()) {
                // History entries drop unknown types and invisible ones. Unlike live pushes, they
                // run no clan actions and are not re-sorted here.
                _messages.SetItems(command.result.GetChildren<IDictionary<string, object>>("chatHistory").SelectNotNull<IDictionary<string, object>, IChatMessage>(CreateMessage).Where(m => !m.invisible));
                messagesChanged.SafeInvoke();
            }

            _historyLoaded = true;
        }

        private static IChatMessage CreateMessage(IDictionary<string, object> data) {
            // For example, code 4 builds a UserJoinedChat and code 9 returns null.
            int messageType = data.GetInt32("messageType");

            switch (messageType) {
                case UserMessageCode: return JsonCodingUtils.CreateDecoding<ChatMessages.ChatUserMessage>(data);
                case UserJoinedClanCode: return JsonCodingUtils.CreateDecoding<ChatMessages.UserJoinedClan>(data);
                case UserLeftClanCode: return JsonCodingUtils.CreateDecoding<ChatMessages.UserLeftClan>(data);
                case UserJoinedChatCode: return JsonCodingUtils.CreateDecoding<ChatMessages.UserJoinedChat>(data);
                case UserLeftChatCode: return JsonCodingUtils.CreateDecoding<ChatMessages.UserLeftChat>(data);
                default: return null;
            }
        }

        #endregion
    }
}
