/*
 * On each show, collects the game-reward purchases whose main reward resource is one of the
 * currencies set in the inspector.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt {

    public class GUIViewGamePurchasesRewards : GUIView {

        [SerializeField]
        GameCurrencyInfo[] _currencies;

        GamePurchaseGameRewardInfo[] _purchases;

        public GamePurchaseGameRewardInfo[] purchases {
            get { return _purchases; }
        }

        protected override void OnShow() {
            // The list is rebuilt only here, so purchases is null until the first show.
            _purchases = DB.GetItems<GamePurchaseGameRewardInfo>().Where(p => _currencies.Contains(p.target.mainReward.gameResource)).ToArray();
        }
    }
}
