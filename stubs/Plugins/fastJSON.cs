// Stand-in for the fastJSON parser: JSON.Parse hands the text to Newtonsoft.Json and gives plain objects back.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace fastJSON
{
    public static class JSON
    {
        /// <summary>An object is a Dictionary&lt;string, object&gt;, an array a List&lt;object&gt;, a number a long or
        /// a double, then string, bool or null.</summary>
        public static object Parse(string json)
        {
            // A byte order mark left by a text file is not JSON: skip it.
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json.TrimStart('\uFEFF'))))
            {
                reader.DateParseHandling = DateParseHandling.None;  // date-like text stays a string
                return ToPlain(JToken.ReadFrom(reader));
            }
        }

        static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty property in obj.Properties())
                    {
                        dict[property.Name] = ToPlain(property.Value);
                    }
                    return dict;
                case JArray array:
                    List<object> list = new List<object>(array.Count);
                    foreach (JToken item in array)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
