// Stand-in for the SimpleJSON plug-in (not SimpleJSON): the calls the game makes, handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal JsonElement element;

        internal JSONNode(JsonElement element) { this.element = element; }

        public JSONNode this[string key]
        {
            get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v) ? new JSONNode(v) : new JSONNode(default); }
        }

        public JSONNode this[int index]
        {
            get { return element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? new JSONNode(element[index]) : new JSONNode(default); }
        }

        public int Count { get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; } }
        /// <summary>
        /// A string such as "5" gives 0 here, and a number such as 2.5 throws, unlike SimpleJSON,
        /// which parses the text and truncates.
        /// </summary>
        public int AsInt { get { return element.ValueKind == JsonValueKind.Number ? element.GetInt32() : 0; } }
        public JSONArray AsArray { get { return new JSONArray(element); } }

        public static explicit operator string(JSONNode node)
        {
            return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.ValueKind == JsonValueKind.Undefined ? null : node.element.GetRawText();
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element) { }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) { return new JSONNode(JsonDocument.Parse(text).RootElement); }
    }
}
