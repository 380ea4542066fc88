// Stand-in for SimpleJSON (a small JSON library, not served): System.Text.Json parses, the result becomes nodes.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON {
	public static class JSON {
		public static JSONNode Parse(string text) {
			using (JsonDocument doc = JsonDocument.Parse(text)) return JSONNode.From(doc.RootElement);
		}
	}

	public class JSONNode {
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual JSONNode this[int index] { get { return null; } set { } }
		public virtual string Value { get { return ""; } }
		public JSONArray AsArray { get { return this as JSONArray; } }
		public int AsInt { get { int i; int.TryParse(Value, out i); return i; } }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode n) { return n?.Value; }

		internal static JSONNode From(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Array:
					JSONArray a = new JSONArray();
					foreach (JsonElement x in e.EnumerateArray()) a.items.Add(From(x));
					return a;
				case JsonValueKind.Object:
					JSONClass c = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject()) c[p.Name] = From(p.Value);
					return c;
				case JsonValueKind.String: return new JSONData(e.GetString());
				default: return new JSONData(e.GetRawText()); // numbers, true, false, null keep their text
			}
		}
	}

	public class JSONArray : JSONNode, IEnumerable {
		internal readonly List<JSONNode> items = new List<JSONNode>();
		public override JSONNode this[int index] { get { return items[index]; } set { items[index] = value; } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public class JSONClass : JSONNode {
		readonly OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();
		/// <summary>
		/// A missing key gives null here, whereas SimpleJSON returns a lazy-creator node whose
		/// Value is empty and whose AsInt is 0; so a following .AsInt throws here.
		/// </summary>
		public override JSONNode this[string key] { get { JSONNode n; items.TryGetValue(key, out n); return n; } set { items[key] = value; } }
	}

	public class JSONData : JSONNode {
		readonly string value;
		public JSONData(string value) { this.value = value; }
		public override string Value { get { return value; } }
	}
}
