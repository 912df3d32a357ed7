/*
 * ProfileIdentities holds a profile's ids sorted, and maps those recognised as social-platform ids
 * to decoded per-platform ids. Equality and hashing use the sorted id array, so id order does not
 * matter. GetSocialIds picks platforms with a supported implementation, in priority order, where
 * the user is logged in and the profile has an id. C_LoadAvatar and C_LoadName try those platforms
 * one by one and stop at the first success.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Social;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public static class ProfileIdentitiesUtils
    {
        public static IDictionary<SocialBase, string> GetSocialIds(this ProfileIdentities identities)
        {
            var sortedSocialProvideds = DB.GetItems<GameSocialPlatformInfo>().Where(p => p.HasSupportedImplementation()).ToArraySorted(p => (System.IComparable)p.priority);

            var result = new Dictionary<SocialBase, string>();

            foreach (var provided in sortedSocialProvideds)
            {
                var social = SocialPlatforms.GetSocial(provided);
                string id;

                // Only platforms that are logged in and have an id for this profile take part.
                if (social.isLoggedIn && identities.TryGetId(provided, out id))
                {
                    result.AddOrSet(social, id);
                }
            }

            return result;
        }

        public static IEnumerator C_LoadAvatar(this ProfileIdentities identities, CoroutineResult<Texture2D> result)
        {
            foreach (var pair in identities.GetSocialIds())
            {
                var social = pair.Key;
                var id = pair.Value;

                bool wait = true;
                Texture2D texture = null;

                // The callback may run at once or later; the flag makes the coroutine wait a frame
                // at a time until it has run.
                social.GetAvatar(id, t => { texture = t; wait = false; });
                while (wait)
                    yield return 0;

                // A null texture moves on to the next platform; if every platform fails,
                // resultValue is left unchanged.
                if (texture != null)
                {
                    result.resultValue = texture;
                    break;
                }
            }
        }

        public static IEnumerator C_LoadName(this ProfileIdentities identities, CoroutineResult<string> result)
        {
            foreach (var pair in identities.GetSocialIds())
            {
                var social = pair.Key;
                var id = pair.Value;

                // Friend data is read without waiting; missing data or an empty name moves on to
                // the next platform.
                var data = social.GetFriendData(id);
                if (data != null)
                {
                    var name = data.GetString("name", string.Empty);
                    if (!string.IsNullOrEmpty(name))
                    {
                        result.resultValue = name;
                        break;
                    }
                }
            }

            // Keeps the method an iterator so it runs as a coroutine like C_LoadAvatar.
            yield break;
        }
    }

    public class ProfileIdentities : System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<string>
    {
        private readonly string[] _ids;
        private readonly Dictionary<GameSocialPlatformInfo, string> _socialIds = new Dictionary<GameSocialPlatformInfo, string>();

        public ProfileIdentities(IEnumerable<string> ids)
        {
            // Sorted so that equality can compare the arrays position by position.
            _ids = ids.ToArraySorted();

            foreach (var id in _ids)
            {
                var socialInfo = GameSocial.FindPlatformInfo(id);
                if (socialInfo != null)
                {
                    // Each id is decoded for its platform; a later id for the same platform
                    // replaces an earlier one.
                    _socialIds.AddOrSet(socialInfo, GameSocial.DecodeId(id, socialInfo));
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            foreach (var id in _ids)
            {
                yield return id;
            }
        }

        public override int GetHashCode()
        {
            int hash = 0;
            foreach (var id in _ids)
            {
                // XOR makes the hash independent of order; a duplicated id cancels itself out.
                hash ^= id.GetHashCode();
            }
            return hash;
        }

        public override bool Equals(object obj)
        {
            var identities = obj as ProfileIdentities;
            return identities != null && SameIds(this, identities);
        }

        private static bool SameIds(ProfileIdentities a, ProfileIdentities b)
        {
            var arrayA = a._ids;
            var arrayB = b._ids;

            if (arrayA.Length != arrayB.Length)
                return false;

            for (var i = 0; i < arrayA.Length; i++)
            {
                if (arrayA[i] != arrayB[i])
                    return false;
            }

            return true;
        }

        public string Getid(GameSocialPlatformInfo socilPlatformInfo)
        {
            // Returns null when the profile has no id for that platform.
            return _socialIds.GetValue(socilPlatformInfo, null);
        }

        public bool TryGetId(GameSocialPlatformInfo socilPlatformInfo, out string id)
        {
            return _socialIds.TryGetValue(socilPlatformInfo, out id);
        }

        public System.Collections.Generic.IEnumerator<string> GetEnumerator()
        {
            foreach (var id in _ids)
            {
                yield return id;
            }
        }

        public static bool operator ==(ProfileIdentities a, ProfileIdentities b)
        {
            // The reference check covers two nulls; the casts to object keep the null test from
            // calling this operator again.
            if (System.Object.ReferenceEquals(a, b))
                return true;
            if (((object)a == null) || ((object)b == null))
                return false;

            return SameIds(a, b);
        }

        public static bool operator !=(ProfileIdentities a, ProfileIdentities b)
        {
            return !(a == b);
        }
    }
}
