/*
 * This is the server-side record of one player bike part. It ties the part's division, part, style
 * and rarity definitions to its stats, perks and level. Reload fills it from JSON and wraps each
 * decoded stat and perk with a reference back to this part. Encode writes the same data plus the
 * id under matching keys. MarkAsChanged lets listeners of the static updated event react to edits
 * of this part.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Vellatix.Json;

#endregion

namespace Vellatix.Dirt
{
    public class BikePartData : ServerItem, IJsonCoding
    {
        #region Public static

        public static event Action<BikePartData> updated;

        #endregion

        #region Public Members

        public BikePartReceiptInfo receiptInfo;

        public GameDivisionInfo divisionInfo;

        public BikePartInfo partInfo;

        public BikePartStyleInfo styleInfo;

        public ItemRarityInfo rarityInfo;

        public BikePartStatData[] stats;

        public BikePartPerkData[] perks;

        public int level;

        #endregion 

        public void MarkAsChanged()
        {
            updated.SafeInvoke(this);
        }

        #region IJsonCoding

        void IJsonCoding.Encode(IDictionary<string, object> jsonObject)
        {
            jsonObject.Set("id", id);
            jsonObject.Set("division", divisionInfo);
            jsonObject.Set("part", partInfo);
            jsonObject.Set("style", styleInfo);
            jsonObject.Set("rarity", rarityInfo);

            // Only the inner StatData and PerkData are written, so the wrappers' back-references
            // to this part are not serialised.
            jsonObject.Set("stats", stats.SelectArray(i => i.statData.ToJsonObject()));
            jsonObject.Set("perks", perks.SelectArray(i => i.perkData.ToJsonObject()));
            jsonObject.Set("level", level);
        }

        public override void Reload(IDictionary<string, object> jsonObject)
        {
            // Each definition is looked up by the value under its key, and null is passed as the
            // fallback.
            divisionInfo = jsonObject.GetDBItem<GameDivisionInfo>("division", null);
            partInfo = jsonObject.GetDBItem<BikePartInfo>("part", null);
            styleInfo = jsonObject.GetDBItem<BikePartStyleInfo>("style", null);
            rarityInfo = jsonObject.GetDBItem<ItemRarityInfo>("rarity", null);

            // Each stat object is decoded into a StatData and wrapped with part set to this
            // instance, so a stat shown elsewhere can be traced to its owning part.
            stats = jsonObject
                .GetChildren<IDictionary<string, object>>("stats")
                .Select(JsonCodingUtils.CreateDecoding<StatData>)
                .Select(i => new BikePartStatData {part = this, statData = i})
                .ToArray();

            perks = jsonObject
                .GetChildren<IDictionary<string, object>>("perks")
                .Select(JsonCodingUtils.CreateDecoding<PerkData>)
                .Select(i => new BikePartPerkData {part = this, perkData = i})
                .ToArray();

            // The level falls back to 0 when the key is absent.
            level = jsonObject.GetInt32("level", 0);
        }

        #endregion                
    }
}
