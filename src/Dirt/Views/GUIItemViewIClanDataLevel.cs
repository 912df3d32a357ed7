/*
 * Item view for a clan's level and experience progress.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewIClanDataLevel : GUIItemView
    {
        public IClanDataLevel clanData { get { return this.GetItem<IClanDataLevel>(); } }

        public int level { get { return clanData.level; } }
        public int exp { get { return clanData.exp; } }
        public int nextLevelExp { get { return clanData.nextLevelExp; } }

        public float nextLevelProgress { get {
            // InverseLerp clamps the result to 0..1, so 150 of 600 exp gives 0.25, and it returns
            // 0 when nextLevelExp is 0.
            return Mathf.InverseLerp(0, nextLevelExp, exp);
        } }
    }
}
