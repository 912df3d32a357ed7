/*
 * Database item carrying a lock list, exposed through ILockable so ProfileLockers can check it.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class GameLockerInfo : DBItem, ILockable
    {
        [NotNullField, DBItemMetaField]
        public ItemLockData[] lockItems;

        ItemLockData[] ILockable.lockItems
        {
            get { return lockItems; }
        }
    }
}
