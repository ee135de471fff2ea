// Stand-in for the SimpleJSON library: a small JSON node tree (objects, arrays, values)
// parsed through System.Text.Json and written back as compact JSON by ToString().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON {
    public abstract class JSONNode {
        /// <summary>
        /// These indexers can only be read; SimpleJSON's indexers can also set or add a child.
        /// </summary>
        public virtual JSONNode this[string key] { get { return JSONMissing.Instance; } }
        public virtual JSONNode this[int index] { get { return JSONMissing.Instance; } }
        public virtual int Count { get { return 0; } }
        public virtual void Add(JSONNode item) { }
        public virtual int AsInt { get { return 0; } }
        public virtual float AsFloat { get { return 0f; } }
        /// <summary>
        /// A node that is not an array gives a new empty array here, and one that is not an object
        /// gives a new empty object on the next line; SimpleJSON gives null for both.
        /// </summary>
        public virtual JSONArray AsArray { get { return new JSONArray(); } }
        public virtual JSONClass AsObject { get { return new JSONClass(); } }
        internal virtual string StringValue { get { return ToString(); } }

        public static implicit operator string(JSONNode node) {
            return ReferenceEquals(node, null) ? null : node.StringValue;
        }
        public static bool operator ==(JSONNode a, JSONNode b) {
            bool aNull = ReferenceEquals(a, null) || a is JSONMissing;
            bool bNull = ReferenceEquals(b, null) || b is JSONMissing;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, JSONNode b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode> {
        private readonly List<JSONNode> items = new List<JSONNode>();
        public override JSONNode this[int index] {
            get { return index >= 0 && index < items.Count ? items[index] : JSONMissing.Instance; }
        }
        public override int Count { get { return items.Count; } }
        public override void Add(JSONNode item) { items.Add(ReferenceEquals(item, null) ? JSONValue.Null() : item); }
        public override JSONArray AsArray { get { return this; } }
        public IEnumerator<JSONNode> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public override string ToString() {
            var sb = new StringBuilder("[");
            for (int i = 0; i < items.Count; i++) {
                if (i > 0) sb.Append(',');
                sb.Append(items[i].ToString());
            }
            return sb.Append(']').ToString();
        }
    }

    public class JSONClass : JSONNode {
        private readonly List<KeyValuePair<string, JSONNode>> pairs = new List<KeyValuePair<string, JSONNode>>();
        public override JSONNode this[string key] {
            get {
                foreach (var p in pairs) if (p.Key == key) return p.Value;
                return JSONMissing.Instance;
            }
        }
        public override int Count { get { return pairs.Count; } }
        public override JSONClass AsObject { get { return this; } }
        internal void Set(string key, JSONNode value) {
            int i = pairs.FindIndex(p => p.Key == key);
            if (i >= 0) pairs[i] = new KeyValuePair<string, JSONNode>(key, value);
            else pairs.Add(new KeyValuePair<string, JSONNode>(key, value));
        }
        public override string ToString() {
            var sb = new StringBuilder("{");
            for (int i = 0; i < pairs.Count; i++) {
                if (i > 0) sb.Append(',');
                sb.Append(JsonSerializer.Serialize(pairs[i].Key)).Append(':').Append(pairs[i].Value.ToString());
            }
            return sb.Append('}').ToString();
        }
    }

    internal enum JSONValueKind { String, Number, Bool, Null }

    internal sealed class JSONValue : JSONNode {
        private readonly JSONValueKind kind;
        private readonly string text;
        internal JSONValue(JSONValueKind kind, string text) { this.kind = kind; this.text = text; }
        internal static JSONValue Null() { return new JSONValue(JSONValueKind.Null, null); }
        public override int AsInt {
            get {
                double d;
                if (kind != JSONValueKind.String && kind != JSONValueKind.Number) return 0;
                if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return 0;
                d = Math.Truncate(d);
                return d >= int.MaxValue ? int.MaxValue : d <= int.MinValue ? int.MinValue : (int)d;
            }
        }
        public override float AsFloat {
            get {
                float f;
                if (kind != JSONValueKind.String && kind != JSONValueKind.Number) return 0f;
                return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
            }
        }
        internal override string StringValue { get { return text; } }
        public override string ToString() {
            switch (kind) {
                case JSONValueKind.String: return JsonSerializer.Serialize(text);
                case JSONValueKind.Null: return "null";
                default: return text;
            }
        }
    }

    internal sealed class JSONMissing : JSONNode {
        internal static readonly JSONMissing Instance = new JSONMissing();
        internal override string StringValue { get { return null; } }
        public override string ToString() { return "null"; }
    }

    public static class JSON {
        public static JSONNode Parse(string text) {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(text, options)) return Convert(doc.RootElement);
        }

        private static JSONNode Convert(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject()) obj.Set(p.Name, Convert(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray()) arr.Add(Convert(item));
                    return arr;
                case JsonValueKind.String: return new JSONValue(JSONValueKind.String, e.GetString());
                case JsonValueKind.Number: return new JSONValue(JSONValueKind.Number, e.GetRawText());
                case JsonValueKind.True: return new JSONValue(JSONValueKind.Bool, "true");
                case JsonValueKind.False: return new JSONValue(JSONValueKind.Bool, "false");
                default: return JSONValue.Null();
            }
        }
    }
}
