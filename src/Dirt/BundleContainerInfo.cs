/*
 * Database item holding a container's bundles and the cooldown that follows each bundle's time.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BundleContainerInfo : DBItem
    {
        [DBItemMetaField]
        public float cooldown;

        [DBItemMetaField, NotNullField]
        public PurchaseBundleInfo[] bundles;
    }
}
