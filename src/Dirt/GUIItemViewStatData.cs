/*
 * Exposes the bound StatData item's info and value to GUI bindings, reading through the item on
 * every access.
 */
using UnityEngine;
using Vellatix.Json;
using Vellatix.Applet;
using Vellatix.Server;
using Vellatix;


namespace Vellatix.Dirt
{
    public class GUIItemViewStatData : GUIItemView
    {
        public StatData statData
        {
            get { return GetItem<StatData>(); }
        }

        public StatInfo statInfo
        {
            get { return statData.statInfo; }
        }

        public float statValue
        {
            get { return statData.value; }
        }
    }
}
