/*
 * Database item type carrying one field, an array of PaymentData entries.
 */
namespace Vellatix.Dirt
{
    public class AppConstantsInfo : DBItem
    {
        [DBItemMetaField]
        [NotNullField]
        public PaymentData[] rideRewardUnlockPrices;
    }
}
