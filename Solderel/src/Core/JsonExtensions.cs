using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
    /// <summary>
    /// Reads a value from a server reply without throwing: a missing key, a null value or a value
    /// of another shape gives the default. A dotted key ("snippet.imgUrl") reads a nested value.
    /// </summary>
    public static class JsonExtensions
    {
        public static T GetWithDefault<T>(this JToken token, string key, T defaultValue = default(T))
        {
            var value = token is JObject obj ? obj[key] ?? (key.Contains('.') ? obj.SelectToken(key) : null) : null;
            if (value == null || value.Type == JTokenType.Null)
            {
                return defaultValue;
            }
            if (value is T same)
            {
                return same;
            }
            try
            {
                return value.ToObject<T>();
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Reads token[outerKey][key].
        /// </summary>
        public static T GetWithDefault<T>(this JToken token, string outerKey, string key, T defaultValue)
        {
            return token.GetWithDefault<JToken>(outerKey, null).GetWithDefault(key, defaultValue);
        }

        /// <summary>
        /// A URL value such as a photo or mascot link; empty when it is missing.
        /// </summary>
        public static string GetUriWithDefault(this JToken token, string key)
        {
            return token.GetWithDefault(key, string.Empty);
        }

        /// <summary>
        /// True when the key is missing, null, or holds an empty string, object or array.
        /// </summary>
        public static bool IsNullOrEmpty(this JToken token, string key)
        {
            var value = token is JObject obj ? obj[key] : null;
            return value == null
                || value.Type == JTokenType.Null
                || (value.Type == JTokenType.String && string.IsNullOrEmpty((string)value))
                || (value is JContainer container && !container.HasValues);
        }
    }
}
