using Newtonsoft.Json;

namespace BrataRen.Six.Util
{
    /// <summary>
    /// The game's JSON, over Newtonsoft.Json (so [JsonConstructor] and [JsonIgnore] apply).
    /// </summary>
    public static class Json
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Null or empty text gives the type's default (null for a class) rather than throwing.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
