// Stand-in for JsonFx, which no package registry serves here: JsonReader and JsonWriter hand the
// work on to System.Text.Json.
using System.Text.Json;

namespace JsonFx.Json {
    public class JsonReader {
        /// <summary>
        /// Objects are read as Dictionary&lt;string, object&gt;, and an integer that fits as int.
        /// Unreadable text, or a value that is not a T, throws.
        /// </summary>
        public T Read<T>(string json) {
            using (JsonDocument document = JsonDocument.Parse(json)) {
                return (T)MiniJSON.Json.ToObject(document.RootElement, true);
            }
        }
    }

    public class JsonWriter {
        public string Write(object value) {
            return JsonSerializer.Serialize(value);
        }
    }
}
