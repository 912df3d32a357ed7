/*
 * Searches for clans by name through the configured server command and keeps the list from the
 * last successful search.
 */
using System.Collections.Generic;
using Vellatix.Server;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
    public class ClansSearcher : MonoBehaviour {
        public static event System.Action searchResultChanged;

        [NotNullField]
        public GameServerCommandInfo findClanCommand;

        public List<ClanData> searchResult { get { return _searchResult; } }
        public bool hasSearchResult { get { return _hasSearchResult; } }

        public string clanName { get; set; }
        public bool searching { get; private set; }

        private List<ClanData> _searchResult = new List<ClanData>();
        private bool _hasSearchResult = false;

        /// <summary>
        /// Clears only the name filter; the results and hasSearchResult stay as they are, unlike
        /// ResetSearch.
        /// </summary>
        public void ResetFilter() {
            clanName = string.Empty;
        }

        public void ResetSearch() {
            _searchResult.Clear();
            clanName = string.Empty;
            _hasSearchResult = false;
            searchResultChanged.SafeInvoke();
        }

        public void FindClans() {
            // Calls made while a search is in flight are ignored, so only one request runs at a
            // time, and the name is read when the search starts.
            if (searching) return;

            searching = true;

            var command = GameServer.instance.CreateCommand(findClanCommand);
            command.data.Set("clanName", clanName);
            command.callback += () => {
                if (command.GetResultFlag()) {
                    var clans = command.result.GetEnumerable<ClanData>(JsonCodingUtils.ConvertToDecoding<ClanData>, "clans");
                    _searchResult.SetItems(clans);
                    _hasSearchResult = true;
                }

                // searching is reset and listeners are notified on failure too; a failed search
                // keeps the previous result list.
                searching = false;
                searchResultChanged.SafeInvoke();
            };
            command.start();
        }
    }
}
