/*
 * JSON shapes for WSS connection data: CrLicData maps the opMode, egressIP and connectList fields,
 * each list entry holding a name and an IP, and ConnectListResponse holds one request's response
 * text, URL and response time.
 */
using System.Text.Json.Serialization;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Wss
{
    public class CrLicData
    {
        [JsonPropertyName("opMode")]
        public string OpMode { get; set; }

        [JsonPropertyName("egressIP")]
        public string EgressIP { get; set; }

        [JsonPropertyName("connectList")]
        public ConnectList[] ConnectLists { get; set; }
    }

    public class ConnectList
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// The JSON key is upper-case IP, unlike the camel-case keys elsewhere.
        /// </summary>
        [JsonPropertyName("IP")]
        public string Ip { get; set; }
    }

    public class ConnectListResponse
    {
        public string Response { get; set; }
        public string Url { get; set; }
        public double ResponseTime { get; set; }
    }
}
