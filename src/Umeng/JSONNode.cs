/*
 * Builds a tree of JSONNode objects from JSON text: JToken.Parse reads the text and FromToken
 * walks the tokens recursively. An object fills only the key map, an array only the item list, and
 * a scalar only Value. The indexers never throw. A missing or null key, an out-of-range index, or
 * indexing a node of the other kind all give null.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Umeng
{
    /// <summary>
    /// A parsed JSON value: its kind (Tag), its text for strings, numbers and booleans, and its
    /// children by index (arrays) or by key (objects).
    /// </summary>
    public class JSONNode
    {
        private readonly List<JSONNode> m_Items = new List<JSONNode>();
        private readonly Dictionary<string, JSONNode> m_Fields = new Dictionary<string, JSONNode>();

        public JSONNodeType Tag { get; private set; }

        public string Value { get; private set; }

        public JSONNode this[int index] => index >= 0 && index < m_Items.Count ? m_Items[index] : null;

        public JSONNode this[string key] => key != null && m_Fields.TryGetValue(key, out var node) ? node : null;

        public static JSONNode Parse(string aJSON)
        {
            return FromToken(JToken.Parse(aJSON));
        }

        private static JSONNode FromToken(JToken token)
        {
            var node = new JSONNode();
            switch (token.Type)
            {
                case JTokenType.Object:
                    node.Tag = JSONNodeType.Object;
                    foreach (var property in (JObject)token)
                    {
                        node.m_Fields[property.Key] = FromToken(property.Value);
                    }
                    break;
                case JTokenType.Array:
                    node.Tag = JSONNodeType.Array;
                    foreach (var item in (JArray)token)
                    {
                        node.m_Items.Add(FromToken(item));
                    }
                    break;
                case JTokenType.Integer:
                case JTokenType.Float:
                    node.Tag = JSONNodeType.Number;
                    node.Value = token.ToString();
                    break;
                case JTokenType.Boolean:
                    node.Tag = JSONNodeType.Boolean;
                    // Boolean's ToString prints True or False, so lowering it gives the JSON
                    // spelling true or false.
                    node.Value = token.ToString().ToLowerInvariant();
                    break;
                case JTokenType.Null:
                    node.Tag = JSONNodeType.NullValue;
                    break;
                // Strings and every other token kind land here. Under Newtonsoft's default date
                // handling, a string shaped like an ISO date arrives as a Date token, so Value
                // holds the date as .NET prints it, not the original text.
                default:
                    node.Tag = JSONNodeType.String;
                    node.Value = token.ToString();
                    break;
            }

            return node;
        }
    }
}
