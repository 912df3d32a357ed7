/*
 * Per-bundle runtime state holding how many times the bundle was bought, read from profile data
 * under the bundle's boughtCount item key, 0 when absent.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class PurchaseBundleEntry : DBItemEntry<PurchaseBundleInfo>
    {
        public int boughtCount;

        public PurchaseBundleEntry(PurchaseBundleInfo info) : base(info)
        {

        }

        public void Reload(ServerProfileData data)
        {
            boughtCount = data.GetInt32(GetItemKey("boughtCount"));
        }
    }
}
