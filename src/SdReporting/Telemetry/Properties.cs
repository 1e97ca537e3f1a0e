/*
 * Holds the process-wide identity sent with pings through the single Current instance: a fresh
 * lowercase GUID as SessionId, a product name defaulting to "supporttool", and a Version read from
 * the calling assembly, which is null when it has no version.
 */
using System;
using System.Reflection;

namespace Diag.Telemetry
{
    public class Properties
    {
        #region public
        public string MachineId { get; set; }

        public string SessionId { get; set; }

        public static Properties Current { get; } = new Properties();

        public string Version { get; }

        public string Product { get; set; } = "supporttool";

        #endregion
        #region private

        private Properties()
        {
            Version = Assembly.GetCallingAssembly().GetName().Version?.ToString();
            SessionId = Guid.NewGuid().ToString("D").ToLower();
        }

        #endregion
    }
}
