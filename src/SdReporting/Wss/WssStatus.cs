/*
 * Model for a JSON status document read from a fixed path in the archive, with each property
 * mapped to the snake_case key it uses. Load reads the text and returns null when the read comes
 * back empty. Otherwise it deserializes the text with the given version. Any exception is logged
 * and also yields null, so callers must check the result for null.
 */
using Diag.Lib;

using System.Text.Json.Serialization;

namespace Diag.Wss
{
    public class WssStatus
    {
        private static string ThreatPlusJson = "ThreatPulse.json";
        public const string   PodThreatPulseHostname = "pod.threatpulse.com";
        /// <summary>
        /// Static initializers run in textual order, so ThreatPlusJson must stay above this line;
        /// otherwise its null value would add nothing to the path here.
        /// </summary>
        public static string  ArchivePath = $"Documents/{FamilyName.FamilyShortName.Wss}/{ThreatPlusJson}";
        [JsonPropertyName("source_ip")]      public string SourceIP      { get; set; }
        [JsonPropertyName("status")]         public string Status        { get; set; }
        [JsonPropertyName("pod_egress_ip")]  public string PodEgressIP   { get; set; }
        [JsonPropertyName("pod_egress_network")] public string PodEgressNetwork  { get; set; }
        [JsonPropertyName("pod")]            public string Pod           { get; set; }
        [JsonPropertyName("data_center")]    public string DataCenter    { get; set; }
        [JsonPropertyName("pod_ingress")]    public string PodIngress    { get; set; }
        [JsonPropertyName("vip")]            public string VIP           { get; set; }
        [JsonPropertyName("speedtest_ip")]   public string SpeedTestIp    { get; set; }
        /// <summary>
        /// Throws when Status is null. The comparison is ordinal and case-sensitive, so only the
        /// exact text "protected" counts.
        /// </summary>
        public bool IsProtected => Status.Equals("protected");

        public static WssStatus Load(ArchiveReader archiveReader, System.Version version)
        {
            try
            {
                var jsonStr = archiveReader.Read(ArchivePath, true);
                // An empty or null read returns null without attempting deserialization.
                return System.ExtensionMethods.IsNullOrEmpty(jsonStr) ? null : Json.FromJsonString<WssStatus>(jsonStr, version);
            }
            catch (System.Exception e)
            {
                // Read and parse failures are logged here and reported to the caller only as a
                // null result.
                LogFile.Current.Write($"Exception: {e}");
                return null;
            }
        }
    }
}
