using Newtonsoft.Json.Linq;

namespace HandyModule.Network
{
    /// <summary>
    /// Reads a JSON reply.
    /// </summary>
    internal static class JsonHelper
    {
        /// <summary>
        /// The text of the key's value in a JSON object reply; empty when the key is absent.
        /// </summary>
        public static string GetValue(string reply, string key)
        {
            JToken value = JObject.Parse(reply)[key];
            return value == null ? "" : value.ToString();
        }
    }
}
