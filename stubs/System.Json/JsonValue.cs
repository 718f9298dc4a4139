// Stand-in for System.Json's JsonValue (Parse, the string indexer, the string conversion),
// over System.Text.Json.
using System;
using System.Text.Json;

namespace System.Json
{
    public class JsonValue
    {
        private readonly JsonElement _element;

        private JsonValue(JsonElement element)
        {
            _element = element;
        }

        public static JsonValue Parse(string jsonString)
        {
            var element = JsonDocument.Parse(jsonString).RootElement;
            return element.ValueKind == JsonValueKind.Null ? null : new JsonValue(element);
        }

        // A missing key throws KeyNotFoundException, a value that is not an object InvalidOperationException.
        public JsonValue this[string key] => new JsonValue(_element.GetProperty(key));

        public static implicit operator string(JsonValue value)
        {
            if (value == null)
                return null;
            if (value._element.ValueKind != JsonValueKind.String)
                throw new InvalidCastException("The JSON value is not a string.");
            return value._element.GetString();
        }
    }
}
