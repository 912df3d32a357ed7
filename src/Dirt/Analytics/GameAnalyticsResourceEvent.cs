/*
 * Turns a currency change into a resource event. It reads currency, count and item from the
 * incoming data and puts the currency name, an item id and the count in the options that the
 * platforms' resource handlers read. The event name is always itemType.
 */
namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System.Collections.Generic;
    using UnityEngine;

    public class GameAnalyticsResourceEvent : AnalyticsEvent
    {
        public string itemType;
        public bool useItem;

        protected override AnalyticsEventData CreateEventData(IDictionary<string, object> jsonObject)
        {
            GameCurrencyInfo currencyType = JsonValuesUtils.GetDBItem<GameCurrencyInfo>(jsonObject, "currency", null);
            int count = JsonValuesUtils.GetInt32(jsonObject, "count", 0);
            string item = JsonValuesUtils.GetString(jsonObject, "item", string.Empty);
            // By default the item id is itemType; with useItem it becomes the database name of the
            // given item.
            string itemId = this.itemType;
            if (this.useItem)
            {
                itemId = this.GetItemName(item);
            }
            Hash hash = new Hash();
            JsonBaseUtils.Set(hash, "currency", currencyType.name);
            JsonBaseUtils.Set(hash, "itemId", itemId);
            JsonBaseUtils.Set(hash, "count", count);
            return new AnalyticsEventData { eventType = "RESOURCE_EVENT", eventName = this.itemType, options = hash };
        }

        private string GetItemName(string item)
        {
            // An empty item gives "UnknownItem", and an id not found in the database is used as it
            // stands.
            if (string.IsNullOrEmpty(item))
            {
                return "UnknownItem";
            }
            DBItem dbItem = DB.GetItem(item);
            if (dbItem != null)
            {
                return dbItem.name;
            }
            return item;
        }
    }
}
