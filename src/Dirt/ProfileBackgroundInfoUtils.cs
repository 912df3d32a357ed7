/*
 * Lists ProfileBackgroundInfo items, the free-priced ones and all of them, each sorted by index.
 * It also gives a stable free pick hashed from a server id, which is the fallback for the
 * "userBackground" JSON key, and loads a background's "Texture" asset.
 */
using Vellatix.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class ProfileBackgroundInfoUtils
    {
        static object key
        {
            get { return typeof(ProfileBackgroundInfoUtils); }
        }

        public static ProfileBackgroundInfo[] defaultBackgrounds
        {
            get
            {
                return CachedQueries.Query(
                    key,
                    k =>
                        DB.GetItems<ProfileBackgroundInfo>().
                        Where(BuyableUtils.IsFreePayment).
                        ToArraySorted(i => i.index));
            }
        }

        public static ProfileBackgroundInfo[] backgrounds
        {
            get
            {
                return CachedQueries.Query(
                    key,
                    k =>
                        DB.GetItems<ProfileBackgroundInfo>().
                        ToArraySorted(i => i.index));
            }
        }

        public static ProfileBackgroundInfo GetBackgroundById(string id)
        {
            // Example: a hash of -1000 gives -1000 % 117 = -64, Abs 64, and with 4 free
            // backgrounds the index is 64 % 4 = 0. Taking % 117 first keeps Abs away from
            // int.MinValue, and an empty free list makes the last modulo divide by zero.
            return defaultBackgrounds[(Mathf.Abs(id.GetHashCode() % 117) % defaultBackgrounds.Length)];
        }

        public static Texture2D GetTexture(this ProfileBackgroundInfo item)
        {
            return item.Load<Texture2D>("Texture");
        }

        public static ProfileBackgroundInfo GetBackgroundOrDefault(
            this IDictionary<string, object> jsonObject,
            string serverId)
        {
            // The fallback is computed before the lookup, so it needs a non-null serverId even
            // when "userBackground" exists.
            return jsonObject.GetDBItem("userBackground", GetBackgroundById(serverId));
        }
    }
}
