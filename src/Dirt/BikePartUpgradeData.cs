/*
 * This server item describes an upgrade for a bike part: whether one is available, the resulting
 * level, the stats and perks it grants, the blueprints it requires and its price. Reload fills all
 * of these from JSON. Neither bikePartData nor the wrappers' currentValue fields are set here.
 */
using System.Collections.Generic;
using System.Linq;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class BikePartUpgradeData : ServerItem
	{
        #region Public members

        public BikePartData bikePartData;

        public bool hasUpgrade;

        public int level;

        public BikePartUpgradeStatData[] stats;

        public BikePartUpgradePerkData[] perks;

        public ReceiptBlueprintData[] blueprints;

        public PaymentData price;

        #endregion

        #region IJsonPackage

        public override void Reload(IDictionary<string, object> jsonObject)
        {
            hasUpgrade = jsonObject.GetBool("hasUpgrade", false);
            level = jsonObject.GetInt32("level", 0);

            // Unlike BikePartData, these stat wrappers carry no part reference, and their
            // currentValue stays 0 until other code sets it.
            stats = jsonObject
                .GetChildren<IDictionary<string, object>>("stats")
                .Select(JsonCodingUtils.CreateDecoding<StatData>)
                .Select(i =>
                    {
                        var r = new BikePartUpgradeStatData();
                        r.statData = i;

                        return r;
                    })
                .ToArray();

            perks = jsonObject
                .GetChildren<IDictionary<string, object>>("perks")
                .Select(JsonCodingUtils.CreateDecoding<PerkData>)
                .Select(i =>
                    {
                        var r = new BikePartUpgradePerkData();
                        r.perkData = i;

                        return r;
                    })
                .ToArray();            

            // Each blueprint entry yields a blueprint definition and a count, and the count
            // defaults to 0 when absent.
            blueprints = jsonObject
                .GetChildren<IDictionary<string, object>>("blueprints")
                .Select(jo =>
                    {
                        var r = new ReceiptBlueprintData();
                        r.blueprintInfo = jo.GetDBItem<BikeBlueprintInfo>("blueprint", null);
                        r.count = jo.GetInt32("count", 0);

                        return r;
                    })
                .ToArray();

            // The price is decoded as PaymentData, with null passed as the fallback when the key
            // is missing.
            price = jsonObject.GetDecoding<PaymentData>("price", null);
        }        


        #endregion
    }	
}
