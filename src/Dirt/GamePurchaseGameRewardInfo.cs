/*
 * Purchase whose target, returned by GetTarget, is a PurchaseScoresInfo item.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GamePurchaseGameRewardInfo : GamePurchaseInfo
    {
        [DBItemMetaField, NotNullField]
        public PurchaseScoresInfo target;

        public override DBItem GetTarget()
        {
            return target;
        }
    }
}
