/*
 * Exposes one upgrade step of a part: its level, its blueprint and price requirements, and the
 * stat and perk changes it brings. hasEnough and blueprintsProgress ask the profile's blueprint
 * module again on each access instead of storing an answer.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewBikePartUpgradeData : GUIItemView
    {
        public BikePartUpgradeData data { get { return GetItem<BikePartUpgradeData>(); }}

        public bool hasUpgrade { get { return data.hasUpgrade; }}
        public int level { get { return data.level; }}

        public ReceiptBlueprintData[] blueprints { get { return data.blueprints; }}

        public bool hasEnough { get { return AppModules.GetInstance<ProfileBikeBlueprints>().HasEnoughBlueprints(data); } }
        public float blueprintsProgress { get { return AppModules.GetInstance<ProfileBikeBlueprints>().GetBlueprintsProgress(data); } }
        public PaymentData priceData { get { return data.price; }}

        public BikePartUpgradeStatData[] stats { get { return data.stats; }}
        public BikePartUpgradePerkData[] perks { get { return data.perks; }}
    }
}
