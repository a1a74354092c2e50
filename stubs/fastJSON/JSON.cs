// Stand-in for the fastJSON library (namespace fastJSON): the JSON serializer/parser the HTML pages use.
// Hands the work on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace fastJSON
{
	/// <summary>Options for ToJSON.</summary>
	public class JSONParameters
	{
		/// <summary>
		/// Maps fastJSON calls onto Newtonsoft.Json: ToJSON turns these options into serializer
		/// settings, and Parse rebuilds the token tree as plain dictionaries, lists and values.
		/// </summary>
		public bool SerializeNullValues = true;
		public bool UseEscapedUnicode = true;
		public bool UseUTCDateTime = false;
		/// <summary>
		/// Never read, so no type entries are written, unlike fastJSON.
		/// </summary>
		public bool UseExtensions = true;
	}

	public class JSON
	{
		public static readonly JSON Instance = new JSON();
		public JSONParameters Parameters = new JSONParameters();

		public string ToJSON(object obj) { return ToJSON(obj, Parameters); }

		public string ToJSON(object obj, JSONParameters p)
		{
			p = p ?? Parameters;
			var s = new JsonSerializerSettings
			{
				NullValueHandling = p.SerializeNullValues ? NullValueHandling.Include : NullValueHandling.Ignore,
				StringEscapeHandling = p.UseEscapedUnicode ? StringEscapeHandling.EscapeNonAscii : StringEscapeHandling.Default,
				DateTimeZoneHandling = p.UseUTCDateTime ? DateTimeZoneHandling.Utc : DateTimeZoneHandling.Local,
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			};
			return JsonConvert.SerializeObject(obj, s);
		}

		/// <summary>Parses to a tree of Dictionary&lt;string,object&gt;, List&lt;object&gt;, string, long, double, bool and null.</summary>
		public object Parse(string json)
		{
			using (var r = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
				return Plain(JToken.ReadFrom(r));
		}

		public object ToObject(string json, Type type) { return JsonConvert.DeserializeObject(json, type); }

		public T ToObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

		static object Plain(JToken t)
		{
			switch (t.Type)
			{
				case JTokenType.Object:
					var d = new Dictionary<string, object>();
					foreach (var p in (JObject)t) d[p.Key] = Plain(p.Value);
					return d;
				case JTokenType.Array:
					var l = new List<object>();
					foreach (var e in (JArray)t) l.Add(Plain(e));
					return l;
				case JTokenType.Integer: return Convert.ToInt64(((JValue)t).Value);
				case JTokenType.Float: return Convert.ToDouble(((JValue)t).Value);
				case JTokenType.Null: case JTokenType.Undefined: return null;
				default: return ((JValue)t).Value;
			}
		}
	}
}
