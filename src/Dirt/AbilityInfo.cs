/*
 * Database item holding an ability's input key, currency, price and lock items, with the lock
 * items also served through ILockable.
 */
namespace Vellatix.Dirt
{
	[DBPrefabAttribute(typeof(Ability))]
	public class AbilityInfo : DBItem, ILockable
	{
		[NotNullField]
		public RideInputKeyInfo 	inputKey;
        [NotNullField]
        [DBItemMetaField]
        public GameCurrencyInfo     currencyInfo;
        [NotNullField]
        [DBItemMetaField]
        public PaymentData price;
        [NotNullField]
        [DBItemMetaField]
        public ItemLockData[] lockItems;

        /// <summary>
        /// Explicit implementation hands out the public field's own array, so edits made through
        /// either path are shared.
        /// </summary>
        ItemLockData[] ILockable.lockItems
        {
            get
            {
                return this.lockItems;
            }
        }
    }
}
