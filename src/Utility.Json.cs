/*
 * Wraps Newtonsoft.Json's JsonConvert with default settings: ToObject deserialises a JSON string
 * into T, and ToJson serialises any object to a string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;

namespace Utility
{
    /// <summary>
    /// Json 相关的实用函数。
    /// </summary>
    public class JsonUtils
    {
        public static T ToObject<T>(string jsonStr)
        {
            return JsonConvert.DeserializeObject<T>(jsonStr);
        }

        public static string ToJson(object jsonObject)
        {
            return JsonConvert.SerializeObject(jsonObject);
        }
    }
}
