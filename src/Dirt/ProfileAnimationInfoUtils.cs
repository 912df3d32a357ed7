/*
 * Lists ProfileAnimationInfo items, the free-priced ones and all of them, each sorted by index. It
 * also gives a stable free pick hashed from a server id, which is the fallback passed to GetDBItem
 * for the "userAnimation" key.
 */
using Vellatix.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class ProfileAnimationInfoUtils
    {
        static object key
        {
            get { return typeof(ProfileAnimationInfoUtils); }
        }

        public static ProfileAnimationInfo[] defaultAnimations
        {
            get
            {
                return CachedQueries.Query(
                    key,
                    k =>
                        DB.GetItems<ProfileAnimationInfo>().
                        Where(BuyableUtils.IsFreePayment).
                        ToArraySorted(i => i.index));
            }
        }

        public static ProfileAnimationInfo[] animations
        {
            get
            {
                return CachedQueries.Query(
                    key,
                    k =>
                        DB.GetItems<ProfileAnimationInfo>().
                        ToArraySorted(i => i.index));
            }
        }

        public static ProfileAnimationInfo GetById(string id)
        {
            // Example: a hash of 500 gives 500 % 117 = 32, Abs 32, and with 3 free animations the
            // index is 32 % 3 = 2. An empty free list makes the last modulo divide by zero.
            return defaultAnimations[(Mathf.Abs(id.GetHashCode() % 117) % defaultAnimations.Length)];
        }

        public static ProfileAnimationInfo GetAnimationOrDefault(
            this IDictionary<string, object> jsonObject,
            string serverId)
        {
            // The fallback pick is evaluated before GetDBItem runs, so serverId must be non-null
            // even when "userAnimation" exists.
            return jsonObject.GetDBItem("userAnimation", GetById(serverId));
        }
    }
}
