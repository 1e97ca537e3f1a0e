using System.Text.Json;

namespace Diag.Sandbox
{
    /// <summary>
    /// JSON of the broker messages. Serialize writes the runtime type, so a derived response keeps
    /// its own members; Deserialize skips members the target type does not have.
    /// </summary>
    public static class BrokerJson
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            MaxDepth = 16
        };

        public static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), Options);
        }

        /// <summary>
        /// Null for malformed JSON.
        /// </summary>
        public static T Deserialize<T>(string json) where T : class
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                return JsonSerializer.Deserialize<T>(json, Options);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
