// Stand-in for MiniJSON, which no package registry serves here: Json.Deserialize hands the parsing
// on to System.Text.Json. It also holds the conversion that the JsonFx stand-in uses.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON {
    public static class Json {
        /// <summary>
        /// Objects become Dictionary&lt;string, object&gt; and arrays List&lt;object&gt;; integers
        /// are long. Unreadable text throws.
        /// </summary>
        public static object Deserialize(string json) {
            using (JsonDocument document = JsonDocument.Parse(json)) {
                return ToObject(document.RootElement, false);
            }
        }

        /// <summary>
        /// With integersAsInt, an integer that fits in an int is an int and a larger one a long;
        /// without, every integer is a long. Other numbers are double.
        /// </summary>
        internal static object ToObject(JsonElement element, bool integersAsInt) {
            switch (element.ValueKind) {
            case JsonValueKind.Object:
                Dictionary<string, object> dic = new Dictionary<string, object>();
                foreach (JsonProperty property in element.EnumerateObject()) {
                    dic[property.Name] = ToObject(property.Value, integersAsInt);
                }
                return dic;
            case JsonValueKind.Array:
                List<object> list = new List<object>();
                foreach (JsonElement item in element.EnumerateArray()) {
                    list.Add(ToObject(item, integersAsInt));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                if (integersAsInt && element.TryGetInt32(out int i)) {
                    return i;
                }
                if (element.TryGetInt64(out long l)) {
                    return l;
                }
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
            }
        }
    }
}
