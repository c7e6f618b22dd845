// Stand-in for the SimpleJSON reader: parses a JSON text into nodes read by key or index. Reading
// stops at the end of the first value; a missing key or index reads as null.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items;
        readonly string value;
        readonly bool quoted;

        JSONNode(List<KeyValuePair<string, JSONNode>> items, string value, bool quoted)
        {
            this.items = items; this.value = value; this.quoted = quoted;
        }

        public JSONNode this[string key] { get { return items?.FirstOrDefault(p => p.Key == key).Value; } }
        public JSONNode this[int index] { get { return items != null && index >= 0 && index < items.Count ? items[index].Value : null; } }
        public int Count { get { return items == null ? 0 : items.Count; } }
        public string Value { get { return value ?? ToString(); } }

        public static implicit operator string(JSONNode n) { return n?.Value; }
        /// <summary>
        /// A null node, or text that is not a whole number such as "1.5", throws here; SimpleJSON's
        /// own conversion gives 0 for a null node.
        /// </summary>
        public static implicit operator int(JSONNode n) { return int.Parse(n.Value, CultureInfo.InvariantCulture); }
        public static implicit operator bool(JSONNode n) { return n != null && n.Value == "true"; }
        public static bool operator ==(JSONNode a, object b) { return b == null ? a is null : ReferenceEquals(a, b); }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString()
        {
            if (items == null) return quoted ? Quote(value) : value;
            bool isArray = items.All(p => p.Key == null);
            var parts = items.Select(p => (isArray ? "" : Quote(p.Key) + ":") + p.Value);
            return isArray ? "[" + string.Join(",", parts) + "]" : "{" + string.Join(",", parts) + "}";
        }

        static string Quote(string s)
        {
            var b = new StringBuilder("\"");
            foreach (var c in s)
                b.Append(c == '"' ? "\\\"" : c == '\\' ? "\\\\" : c == '\n' ? "\\n" : c < ' ' ? "\\u" + ((int)c).ToString("x4") : c.ToString());
            return b.Append('"').ToString();
        }

        internal static JSONNode Read(string s, ref int i)
        {
            Skip(s, ref i);
            if (i >= s.Length) return null;
            char c = s[i];
            if (c == '{' || c == '[')
            {
                var list = new List<KeyValuePair<string, JSONNode>>();
                char end = c == '{' ? '}' : ']';
                i++;
                while (true)
                {
                    Skip(s, ref i);
                    if (i >= s.Length) return null;
                    if (s[i] == end) { i++; break; }
                    if (s[i] == ',') { i++; continue; }
                    string key = null;
                    if (end == '}')
                    {
                        key = Read(s, ref i)?.value;
                        Skip(s, ref i);
                        if (i < s.Length && s[i] == ':') i++;
                    }
                    list.Add(new KeyValuePair<string, JSONNode>(key, Read(s, ref i)));
                }
                return new JSONNode(list, null, false);
            }
            if (c == '"')
            {
                var b = new StringBuilder();
                for (i++; i < s.Length && s[i] != '"'; i++)
                {
                    if (s[i] != '\\') { b.Append(s[i]); continue; }
                    char e = s[++i];
                    if (e == 'u') { b.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; }
                    else b.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e == 'b' ? '\b' : e == 'f' ? '\f' : e);
                }
                i++;
                return new JSONNode(null, b.ToString(), true);
            }
            int start = i;
            while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
            return new JSONNode(null, s.Substring(start, i - start), false);
        }

        static void Skip(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            int i = 0;
            return JSONNode.Read(text ?? "", ref i);
        }
    }
}
