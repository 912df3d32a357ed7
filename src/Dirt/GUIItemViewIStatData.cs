/*
 * Exposes the bound IStatData item's info and value to GUI bindings, with each getter reading
 * through the item again.
 */
using UnityEngine;
using Vellatix.Json;
using Vellatix.Applet;
using Vellatix.Server;
using Vellatix;


namespace Vellatix.Dirt
{
    public class GUIItemViewIStatData : GUIItemView
    {
        public IStatData statData
        {
            get { return GetItem<IStatData>(); }
        }

        public DBItem statInfo
        {
            get { return statData.statInfo; }
        }

        public float statValue
        {
            get { return statData.statValue; }
        }

        public bool positive
        {
            // Zero counts as positive.
            get { return statValue >= 0f;  }
        }
    }
}
