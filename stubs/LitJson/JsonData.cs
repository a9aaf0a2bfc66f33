// Stand-in for LitJson's JsonData: one JSON value (object, array, string, number, bool) as Newtonsoft.Json read it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    // Like LitJson's, it is an ordered dictionary: an object's members are its entries, so `as IDictionary` works.
    public class JsonData : OrderedDictionary
    {
        readonly JToken token;
        readonly List<JsonData> items;

        internal JsonData(JToken token)
        {
            this.token = token;
            if (token is JObject)
                foreach (JProperty p in ((JObject)token).Properties()) base.Add(p.Name, Wrap(p.Value));
            else if (token is JArray)
            {
                items = new List<JsonData>();
                foreach (JToken t in (JArray)token) items.Add(Wrap(t));
            }
        }

        // A JSON null stands as a null JsonData, as in LitJson.
        internal static JsonData Wrap(JToken token) { return token.Type == JTokenType.Null ? null : new JsonData(token); }

        public static implicit operator JsonData(string data) { return new JsonData(new JValue(data)); }

        public new int Count
        {
            get
            {
                if (items != null) return items.Count;
                if (token is JObject) return base.Count;
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        public new JsonData this[int index] { get { return items != null ? items[index] : (JsonData)base[index]; } }

        public JsonData this[string propName]
        {
            get
            {
                if (!Contains(propName)) throw new KeyNotFoundException("The given key '" + propName + "' was not present in the JsonData.");
                return (JsonData)base[propName];
            }
        }

        // Objects and arrays equal only themselves; strings, numbers and bools compare by value.
        public bool Equals(JsonData x)
        {
            return x != null && (x == (object)this || token is JValue && JToken.DeepEquals(token, x.token));
        }

        public override string ToString()
        {
            if (token is JObject) return "JsonData object";
            if (items != null) return "JsonData array";
            return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
        }

        public string ToJson() { return token.ToString(Formatting.None); }
    }
}
