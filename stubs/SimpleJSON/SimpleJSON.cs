// Stand-in for the SimpleJSON library: JSON.Parse over System.Text.Json into a tree of JSONNode; a missing key, or a key holding an empty string, reads as null.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        enum Kind { Object, Array, String, Literal }
        Kind kind;
        string value;
        readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();
        readonly List<JSONNode> items = new List<JSONNode>();

        public JSONNode this[string key]
        {
            get
            {
                foreach (var m in members)
                    if (m.Key == key) return m.Value != null && m.Value.kind == Kind.String && m.Value.value == "" ? null : m.Value;
                return null;
            }
        }

        /// <summary>
        /// A JSON null reads as an empty string here, whereas SimpleJSON's null node gives the text
        /// "null".
        /// </summary>
        public string Value { get { return value ?? ""; } }

        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }

        internal static JSONNode From(JsonElement e)
        {
            var n = new JSONNode();
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    n.kind = Kind.Object;
                    foreach (var p in e.EnumerateObject()) n.members.Add(new KeyValuePair<string, JSONNode>(p.Name, From(p.Value)));
                    break;
                case JsonValueKind.Array:
                    n.kind = Kind.Array;
                    foreach (var i in e.EnumerateArray()) n.items.Add(From(i));
                    break;
                case JsonValueKind.String: n.kind = Kind.String; n.value = e.GetString(); break;
                case JsonValueKind.Null: n.kind = Kind.Literal; n.value = null; break;
                default: n.kind = Kind.Literal; n.value = e.GetRawText(); break;
            }
            return n;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        void Write(StringBuilder sb)
        {
            switch (kind)
            {
                case Kind.Object:
                    sb.Append('{');
                    for (int i = 0; i < members.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        Quote(sb, members[i].Key);
                        sb.Append(':');
                        members[i].Value.Write(sb);
                    }
                    sb.Append('}');
                    break;
                case Kind.Array:
                    sb.Append('[');
                    for (int i = 0; i < items.Count; i++) { if (i > 0) sb.Append(','); items[i].Write(sb); }
                    sb.Append(']');
                    break;
                case Kind.String: Quote(sb, value); break;
                default: sb.Append(value ?? "null"); break;
            }
        }

        static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c == '\t') sb.Append("\\t");
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            sb.Append('"');
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrEmpty(aJSON) || aJSON.Trim().Length == 0) return null;
            using (var doc = JsonDocument.Parse(aJSON)) return JSONNode.From(doc.RootElement);
        }
    }
}
