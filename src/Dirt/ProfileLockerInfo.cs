/*
 * Database entry that names a ProfileLocker prefab; its inverse flag flips the completion test in
 * ProfileLockers.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{
    [DBItemMetaClass, DBPrefab(typeof(ProfileLocker))]
    public class ProfileLockerInfo : DBItem
    {
        [DBItemMetaField]
        public bool inverse;

        public bool show;
    }
}
