/*
 * Database item whose lock requirements come from its lockItems field, exposed to ProfileLockers
 * through ILockable.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class LockedTimerInfo : DBItem, ILockable
    {
        [NotNullField, DBItemMetaField]
        public ItemLockData[] lockItems;

        ItemLockData[] ILockable.lockItems
        {
            get { return lockItems; }
        }
    }
}
