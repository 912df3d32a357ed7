/*
 * Wraps the server profile dictionary with typed getters that fall back to given defaults, and
 * merges incremental changes into it.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class ServerProfileData
    {
        public const string ItemChar = "@";

        public IDictionary<string, object> data;

        public string id;

        /// <summary>
        /// Keeps the given dictionary reference, so merges through SetChanges also show through any
        /// other reference to it.
        /// </summary>
        public ServerProfileData(IDictionary<string, object> data)
        {
            this.data = data;
        }

        /// <summary>
        /// Joins an item name and a field with the separator, e.g. GetKey("sword", "bought")
        /// returns "sword@bought".
        /// </summary>
        public static string GetKey(string item, string key)
        {
            return item + ItemChar + key;
        }

        public bool GetBool(string key, bool defaultValue = false)
        {
            return data.GetBool(key, defaultValue);
        }

        public int GetInt32(string key, int defaultValue = 0)
        {
            return data.GetInt32(key, defaultValue);
        }

        public float GetSingle(string key, float defaultValue = 0)
        {
            return data.GetSingle(key, defaultValue);
        }

        public string GetString(string key, string defaultValue = null)
        {
            return data.GetString(key, defaultValue);
        }

        public T GetDBItem<T>(string key, T defaultValue = null) where T : DBItem
        {
            return data.GetDBItem<T>(key, defaultValue);
        }

        public DateTime GetDateTime(string key, DateTime defaultValue = default(DateTime))
        {
            return data.GetDateTime(key, defaultValue);
        }

        public void SetChanges(IDictionary<string, object> data)
        {
            // Each incoming key adds or overwrites that top-level entry; keys not in the change
            // set are kept. The parameter shadows the field, hence this.data.
            foreach (var entry in data)
            {
                this.data.AddOrSet(entry.Key, entry.Value);
            }
        }
    }
}
