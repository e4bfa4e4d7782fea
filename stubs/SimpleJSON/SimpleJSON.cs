// Stand-in for SimpleJSON (JSON, JSONNode, JSONClass): the objects of string, number and bool values that the save
// code writes and reads, parsed and written with System.Text.Json. Reading a missing key gives an empty node that
// adds itself under that key once a value is assigned to it (`obj["x"].AsInt = 5`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		// Empty text gives null; malformed text throws.
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
				return JSONNode.From(doc.RootElement);
		}
	}

	public class JSONNode
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		string mText;
		JsonValueKind mKind = JsonValueKind.Null;
		JSONClass mOwner;
		string mKey;

		public JSONNode() { }

		JSONNode(string text, JsonValueKind kind)
		{
			mText = text;
			mKind = kind;
		}

		internal static JSONNode Missing(JSONClass owner, string key)
		{
			JSONNode n = new JSONNode();
			n.mOwner = owner;
			n.mKey = key;
			return n;
		}

		// A plain value has no members: reading one gives an empty node.
		public virtual JSONNode this[string key]
		{
			get { return new JSONNode(); }
			set { }
		}

		public string Value
		{
			get { return mText; }
		}

		public int AsInt
		{
			get { int v; int.TryParse(mText, NumberStyles.Integer, Inv, out v); return v; }
			set { Set(value.ToString(Inv), JsonValueKind.Number); }
		}

		public float AsFloat
		{
			get { float v; float.TryParse(mText, NumberStyles.Float, Inv, out v); return v; }
			set { Set(value.ToString("R", Inv), float.IsFinite(value) ? JsonValueKind.Number : JsonValueKind.String); }
		}

		/// <summary>
		/// Text that is not true or false gives false in this stub, while SimpleJSON gives true for
		/// any such non-empty text, such as "1".
		/// </summary>
		public bool AsBool
		{
			get { bool v; return bool.TryParse(mText, out v) && v; }
			set { Set(value ? "true" : "false", value ? JsonValueKind.True : JsonValueKind.False); }
		}

		void Set(string text, JsonValueKind kind)
		{
			mText = text;
			mKind = kind;
			if (mOwner != null)
			{
				mOwner[mKey] = this;
				mOwner = null;
			}
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONNode(s, s == null ? JsonValueKind.Null : JsonValueKind.String);
		}

		public static implicit operator string(JSONNode d)
		{
			return ReferenceEquals(d, null) ? null : d.Value;
		}

		public override string ToString()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
					Write(w);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		internal virtual void Write(Utf8JsonWriter w)
		{
			switch (mKind)
			{
				case JsonValueKind.String: w.WriteStringValue(mText); break;
				case JsonValueKind.Number: w.WriteRawValue(mText); break;
				case JsonValueKind.True:
				case JsonValueKind.False: w.WriteBooleanValue(mKind == JsonValueKind.True); break;
				default: w.WriteNullValue(); break;
			}
		}

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass c = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject())
						c.Add(p.Name, From(p.Value));
					return c;
				case JsonValueKind.String: return new JSONNode(e.GetString(), JsonValueKind.String);
				case JsonValueKind.Number:
				case JsonValueKind.True:
				case JsonValueKind.False: return new JSONNode(e.GetRawText(), e.ValueKind);
				default: return new JSONNode();
			}
		}
	}

	public class JSONClass : JSONNode
	{
		OrderedDictionary<string, JSONNode> mMembers = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode n;
				return mMembers.TryGetValue(key, out n) ? n : Missing(this, key);
			}
			set { mMembers[key] = value ?? new JSONNode(); }
		}

		public void Add(string key, JSONNode item)
		{
			this[key] = item;
		}

		internal override void Write(Utf8JsonWriter w)
		{
			w.WriteStartObject();
			foreach (KeyValuePair<string, JSONNode> p in mMembers)
			{
				w.WritePropertyName(p.Key);
				p.Value.Write(w);
			}
			w.WriteEndObject();
		}
	}
}
