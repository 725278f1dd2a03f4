using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;
using Localization;

namespace App
{
    /// <summary>
    /// Lookups in JSON objects as JavaScriptSerializer returns them. A null object counts as
    /// empty, so chained lookups need no null checks.
    /// </summary>
    public static class JsonReader
    {
        /// <summary>
        /// Parses a JSON object. Malformed text, or JSON that is not an object, throws.
        /// </summary>
        public static Dictionary<string, object> ParseDictionary(string json)
        {
            return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
        }

        /// <summary>
        /// The value as invariant text. A missing key or a null value gives the empty string, never
        /// null, so callers can test Length.
        /// </summary>
        public static string GetString(Dictionary<string, object> data, string key)
        {
            object value;
            if (data == null || !data.TryGetValue(key, out value)) return StringTable.CachedString3();
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? StringTable.CachedString3();
        }

        /// <summary>
        /// The nested object, or null when the key is missing or holds no object.
        /// </summary>
        public static Dictionary<string, object> GetObject(Dictionary<string, object> data, string key)
        {
            object value;
            if (data == null || !data.TryGetValue(key, out value)) return null;
            return value as Dictionary<string, object>;
        }

        /// <summary>
        /// The objects in the array under the key; other items are skipped, and a missing key or a
        /// non-array value gives an empty sequence.
        /// </summary>
        public static IEnumerable<Dictionary<string, object>> GetObjectList(Dictionary<string, object> data, string key)
        {
            object value;
            if (data == null || !data.TryGetValue(key, out value) || value is string || value is IDictionary) return Enumerable.Empty<Dictionary<string, object>>();
            IEnumerable items = value as IEnumerable;
            return items == null ? Enumerable.Empty<Dictionary<string, object>>() : items.OfType<Dictionary<string, object>>();
        }
    }
}
