/*
 * Lists smile packs sorted by index, either all of them or only the free ones. It picks a player's
 * pack from JSON, falling back to a pack chosen from a hash of their server id.
 */
using System.Collections.Generic;
using System.Linq;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
public static class SmilesPackInfoUtils
{
    private static object key
    {
        get { return typeof (SmilesPackInfoUtils); }
    }

    public static SmilePackInfo[] defaultPacks
    {
        get
        {
            return CachedQueries.Query(key,
                k => DB.GetItems<SmilePackInfo>().Where(BuyableUtils.IsFreePayment).ToArraySorted(i => i.index));
        }
    }

    public static SmilePackInfo[] packs
    {
        get
        {
            return CachedQueries.Query(key,
                k => DB.GetItems<SmilePackInfo>().ToArraySorted(i => i.index));
        }
    }

    public static SmilePackInfo GetPackById(string id)
    {
        // The id's hash is taken modulo 117, made non-negative, and then taken modulo the pack
        // count to pick a free pack. For example, a hash of -250 gives 16, and with 3 packs that
        // selects pack 1.
        return SmilesPackInfoUtils.defaultPacks[Mathf.Abs(id.GetHashCode() % 117) % SmilesPackInfoUtils.defaultPacks.Length];
    }

    public static SmilePackInfo GetSmilesPackOrDefault(this IDictionary<string, object> jsonObject,
        string serverId)
    {
        return jsonObject.GetDBItem<SmilePackInfo>("userSmiles", GetPackById(serverId));
    }
}
}
