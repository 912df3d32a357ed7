/*
 * Abstract priced database item; each subclass names the item it grants through GetTarget, while
 * the price field also serves IPriceable.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public abstract class GamePurchaseInfo : DBItem, IPriceable
    {
        [DBItemMetaField, NotNullField]
        public PaymentData price;

        public abstract DBItem GetTarget();

        PaymentData IPriceable.price
        {
            get
            {
                return price;
            }
        }
    }
}
