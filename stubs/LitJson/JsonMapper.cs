// Stand-in for LitJson's JsonMapper: reads JSON text into JsonData through Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            // Dates stay strings, as LitJson leaves them.
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JsonData.Wrap(JToken.ReadFrom(reader));
        }
    }
}
