/*
 * Defines constant key strings for Enforce directory entries and settings, and a Linux name-map
 * class whose factory returns an empty dictionary.
 */
using System.Collections.Generic;
using Diag.Lib;

namespace Diag.Collect.Products.Shared.Dlp.Enforce
{
    /// <summary>Map ids for Enforce.</summary>
    public class MapIdsEnforce
    {
        public const string Data            = "DlpEnforce.Dir.Data";
        public const string Installation    = "DlpEnforce.Dir.Installation";
        /// <summary>
        /// EnforceJdbcSettings looks this key up in SdMaps to find the directory holding bin/java.
        /// </summary>
        public const string Jre             = "DlpEnforce.Dir.Jre";
        /// <summary>
        /// EnforceJdbcSettings looks this key up in SdMaps to find the install directory that holds
        /// Protect/config/jdbc.properties and the ojdbc jar.
        /// </summary>
        public const string Server          = "DlpEnforce.Dir.Server";
        public const string ServerData      = "DlpEnforce.Dir.ServerData";
        public const string Services        = "DlpEnforce.Dir.Services";
        public const string ServiceVersion  = "DlpEnforce.Dir.ServiceVersion";

        public const string SdVarCollectOracleFilesId   = "DlpEnforce.CollectOracleFiles";
        public const string SdVarCollectOracleFilesName = "CollectOracleFiles";

        public const string SdVarDlpEnforceIsBadIncidents = "DlpEnforce.IsBadIncidents";
    }

    internal class MapNamesLinux
    {
        /// <summary>
        /// Returns a new, empty dictionary on each call.
        /// </summary>
        public Dictionary<MapName, string> Create() => new Dictionary<MapName, string>();
    }
}
