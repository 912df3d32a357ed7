/*
 * Database item describing one purchase bundle: its container, the rewards it grants and those it
 * only displays, lock conditions, duration and the popup that presents it. Explicit interface
 * members forward to these fields so ILockable, IRewardableSource and IUnique read the same data.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBText("Title")]
    [DBText("Description")]
    public class PurchaseBundleInfo : DBItem, ILockable, IRewardableSource, IUnique
    {
        [DBItemMetaField, NotNullField]
        public BundleContainerInfo container;

        [NotNullField]
        public BundleRewardDescriptionData[] descriptionRewards;

        [DBItemMetaField, NotNullField]
        public CustomRewardData[] rewards;

        [DBItemMetaField, NotNullField]
        public ItemLockData[] lockItems;

        /// <summary>
        /// Seconds the bundle stays active; BundleContainerEntry subtracts the elapsed synced time
        /// from it.
        /// </summary>
        [DBItemMetaField]
        public float length;

        [DBItemMetaField]
        public int limit;

        [NotNullField]
        public GUIPopupInfo detailsPopup;

        public int index;

        ItemLockData[] ILockable.lockItems
        {
            get
            {
                return lockItems;
            }
        }

        CustomRewardData[] IRewardableSource.rewardItems
        {
            get
            {
                return rewards;
            }
        }

        string IUnique.name
        {
            get
            {
                return base.name;
            }
        }
    }
}
