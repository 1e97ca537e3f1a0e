using System.Text.Json;
using System.Text.Json.Serialization;

namespace Diag.Sandbox
{
    /// <summary>
    /// The one JSON form used on the broker pipe and in the grant journal: camel-case names,
    /// nulls left out when writing, names matched without case when reading.
    /// </summary>
    internal static class BrokerJson
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        };

        internal static string Serialize<T>(T value)
        {
            return JsonSerializer.Serialize(value, Options);
        }

        internal static T Deserialize<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
