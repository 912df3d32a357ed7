/*
 * Abstract platform-specific purchase component: subclasses fill a server command from a purchase
 * result in C_InitPurchaseCommand and may prepare purchase items, which the base class leaves as a
 * no-op.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Purchase;
using Vellatix.Server;

namespace Vellatix.Dirt
{
    public abstract class GamePlatformPurchases : MonoBehaviour
    {
        public GameServerCommandInfo releasePurchaseCommand = null;

        public string validationPassword = null;

        public abstract IEnumerator C_InitPurchaseCommand(ServerCommand command, PurchaseResult purchaseResult);

        public virtual void InitPurchaseItems(IList<PurchaseItemEntry> items)
        {
        }
    }
}
