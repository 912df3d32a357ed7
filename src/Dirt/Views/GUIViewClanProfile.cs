/*
 * Clan profile screen that looks up its clan by id in ClanDataDetailsCache on every access. The id
 * comes from the first open parameter or from saved view data, and it is written back when the
 * view saves its data. The view refreshes when the current clan changes or the cache reports new
 * data.
 */
using Vellatix.Json;

namespace Vellatix.Dirt.Views {
    public class GUIViewClanProfile : GUIView
    {
        private string _clanId;

        public IClanDataDetails clanData { get { return AppModules.GetInstance<ClanDataDetailsCache>().GetData(_clanId, true); } }
        public bool hasClanData { get { return clanData != null; } }

        public bool isCurrent { get { return hasClanData && clanData.IsLocalClan(); } }

        public override void OnParams(object[] args) {
            // Only args[0] is read, and it is converted with ToString, so the caller can pass any
            // object whose string form is the clan id.
            _clanId = args[0].ToString();
        }

        public override void OnLoadData(Hash hash) {
            _clanId = hash.GetString("clanId", string.Empty);
        }

        public override void OnSaveData(Hash hash) {
            hash.Set("clanId", _clanId);
        }

        void OnEnable() {
            Clans.currentClanChanged += OnClanChanged;
            Clans.currentClanDataChanged += OnClanChanged;
            ClanDataDetailsCache.dataChanged += OnBehaviourUpdated;
        }

        void OnDisable() {
            Clans.currentClanChanged -= OnClanChanged;
            Clans.currentClanDataChanged -= OnClanChanged;
            ClanDataDetailsCache.dataChanged -= OnBehaviourUpdated;
        }

        private void OnClanChanged() {
            OnBehaviourUpdated();
        }
    }
}
