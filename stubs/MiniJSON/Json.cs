// Stand-in for the MiniJSON script: Json.Deserialize, handed on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		// Objects come back as Dictionary<string, object>, arrays as List<object>, numbers as long or double;
		// text that is not JSON gives null.
		public static object Deserialize(string iJson)
		{
			if (iJson == null)
			{
				return null;
			}
			try
			{
				JsonTextReader reader = new JsonTextReader(new StringReader(iJson));
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				JToken token = JToken.ReadFrom(reader);
				// MiniJSON ignores any text after the first value, but here any token after it
				// that is not a comment gives null.
				while (reader.Read())
				{
					if (reader.TokenType != JsonToken.Comment)
					{
						return null;
					}
				}
				return ToPlain(token);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToPlain(JToken iToken)
		{
			switch (iToken.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JProperty property in ((JObject)iToken).Properties())
					{
						dictionary[property.Name] = ToPlain(property.Value);
					}
					return dictionary;
				case JTokenType.Array:
					List<object> list = new List<object>();
					foreach (JToken item in (JArray)iToken)
					{
						list.Add(ToPlain(item));
					}
					return list;
				case JTokenType.Integer:
					object value = ((JValue)iToken).Value;
					if (value is long)
					{
						return value;
					}
					// MiniJSON turns an integer beyond the long range into 0, but here it becomes
					// a double.
					return (double)(System.Numerics.BigInteger)value;
				case JTokenType.Float:
					return System.Convert.ToDouble(((JValue)iToken).Value);
				case JTokenType.String:
					return (string)iToken;
				case JTokenType.Boolean:
					return (bool)iToken;
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return iToken.ToString();
			}
		}
	}
}
