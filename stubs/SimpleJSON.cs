// Replacement for the SimpleJSON parser: the parsing is handed to System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		internal JsonNode node;

		static JSONNode Wrap(JsonNode n)
		{
			return n is JsonObject ? new JSONClass { node = n } : new JSONNode { node = n };
		}

		public static JSONNode Parse(string aJSON) { return Wrap(JsonNode.Parse(aJSON)); }

		public JSONNode this[string aKey]
		{
			get { JsonObject o = node as JsonObject; return Wrap(o == null ? null : o[aKey]); }
		}

		internal string Value
		{
			get
			{
				JsonValue v = node as JsonValue;
				string s;
				return v == null ? null : v.TryGetValue(out s) ? s : v.ToJsonString();
			}
		}

		public int AsInt { get { int i; int.TryParse(Value, out i); return i; } }

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
	}

	public class JSONClass : JSONNode { }
}
