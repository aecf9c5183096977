// Stand-in, off Windows, for the Windows.Data.Json calls that src/Data makes, so the data layer
// builds and is tested with the .NET SDK. It hands the parsing on to System.Text.Json and, as the
// Windows Runtime does, throws when a value is read as the wrong JSON type. Not part of the app.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Windows.Data.Json
{
    public interface IJsonValue
    {
        JsonObject GetObject();
        double GetNumber();
        string GetString();
    }

    public sealed class JsonArray : IEnumerable<IJsonValue>
    {
        private readonly List<IJsonValue> _values;

        private JsonArray(List<IJsonValue> values)
        {
            _values = values;
        }

        public static JsonArray Parse(string input)
        {
            using (JsonDocument document = JsonDocument.Parse(input))
            {
                return new JsonArray(document.RootElement.EnumerateArray().Select(element => (IJsonValue)new JsonValue(element.Clone())).ToList());
            }
        }

        public IEnumerator<IJsonValue> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class JsonObject
    {
        private readonly Dictionary<string, IJsonValue> _values = new Dictionary<string, IJsonValue>();

        internal JsonObject(JsonElement element)
        {
            foreach (JsonProperty property in element.EnumerateObject()) _values[property.Name] = new JsonValue(property.Value);
        }

        public ICollection<string> Keys
        {
            get { return _values.Keys; }
        }

        public bool TryGetValue(string key, out IJsonValue value)
        {
            return _values.TryGetValue(key, out value);
        }
    }

    internal sealed class JsonValue : IJsonValue
    {
        private readonly JsonElement _element;

        internal JsonValue(JsonElement element)
        {
            _element = element;
        }

        public JsonObject GetObject()
        {
            return new JsonObject(Of(JsonValueKind.Object));
        }

        public double GetNumber()
        {
            return Of(JsonValueKind.Number).GetDouble();
        }

        public string GetString()
        {
            return Of(JsonValueKind.String).GetString();
        }

        private JsonElement Of(JsonValueKind kind)
        {
            if (_element.ValueKind != kind) throw new InvalidOperationException("The JSON value is a " + _element.ValueKind + ", not a " + kind + ".");
            return _element;
        }
    }
}
