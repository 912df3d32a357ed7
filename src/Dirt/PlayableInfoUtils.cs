/*
 * Finds the runtime entry for a playable item by asking the module that owns the item.
 */
using Vellatix;
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class PlayableInfoUtils 
    {
        public static IPlayableBaseEntry GetEntry(this IPlayableInfo info) 
        {
            return info.GetModule().GetItemEntry(info);
        }
    }
}
