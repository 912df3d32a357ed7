/*
 * Lists AvatarInfo items from the database, free-priced ones and all of them, each sorted by
 * index. It picks a random free avatar or a stable one hashed from a server id, which
 * GetAvatarOrDefault uses as the fallback for the "userAvatar" JSON key.
 */
using Vellatix.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class AvatarInfoUtils
    {
        static object key
        {
            get { return typeof(AvatarInfoUtils); }
        }

        public static AvatarInfo[] defaultAvatars
        {
            get
            {
                return CachedQueries.Query(
                    key,
                    k =>
                        DB.GetItems<AvatarInfo>().
                        Where(BuyableUtils.IsFreePayment).
                        ToArraySorted(i => i.index));
            }
        }

        public static AvatarInfo[] avatars
        {
            get
            {
                return CachedQueries.Query(
                    key,
                    k =>
                        DB.GetItems<AvatarInfo>().
                        ToArraySorted(i => i.index));
            }
        }

        public static AvatarInfo GetRandomAvatar()
        {
            return defaultAvatars.RandomItem();
        }

        public static AvatarInfo GetAvatarById(string id)
        {
            // Example: a hash of -250 gives -250 % 117 = -16, Abs 16, and with 5 free avatars the
            // index is 16 % 5 = 1. Taking % 117 first keeps Abs away from int.MinValue.
            return defaultAvatars[(Mathf.Abs(id.GetHashCode() % 117) % defaultAvatars.Length)];
        }

        public static Texture2D GetTexture(this AvatarInfo item)
        {
            return item.Load<Texture2D>("Icon");
        }

        public static AvatarInfo GetAvatarOrDefault(
            this IDictionary<string, object> jsonObject,
            string serverId)
        {
            // The fallback is computed before the lookup, so it needs a non-null serverId and at
            // least one free avatar even when "userAvatar" is present.
            return jsonObject.GetDBItem("userAvatar", GetAvatarById(serverId));
        }
    }
}
