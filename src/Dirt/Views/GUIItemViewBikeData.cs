/*
 * Exposes the shown bike's parts, stats and perks lists for binding, reading them through the
 * current item on each access.
 */
using UnityEngine;
using System.Collections.Generic;
using Vellatix;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewBikeData : GUIItemView
    {
        public BikeData bikeData { get { return GetItem<BikeData>(); }}

        public List<BikePartData> parts {get { return bikeData.parts; }}
        public List<StatData> stats { get { return bikeData.stats; }}
        public List<PerkData> perks {get { return bikeData.perks; }}
    }
}
