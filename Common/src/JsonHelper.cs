using Newtonsoft.Json;

namespace Common
{
    /// <summary>Indented JSON through Newtonsoft.Json; ToJson is the extension form of Serialize.</summary>
    public static class JsonHelper
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.Indented);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string ToJson(this object obj)
        {
            return Serialize(obj);
        }
    }
}
