/*
 * Database item carrying one price, exposed both as a field and through IPriceable.
 */
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
    public class GamePriceInfo : DBItem, IPriceable
    {
        [DBItemMetaField, NotNullField]
        public PaymentData price;

        PaymentData IPriceable.price
        {
            get
            {
                return price;
            }
        }
    }
}
