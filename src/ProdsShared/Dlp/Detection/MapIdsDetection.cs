/*
 * Defines constant key strings for Detection directory and info entries, and a Linux name-map
 * class whose factory returns an empty dictionary.
 */
using System.Collections.Generic;
using Diag.Lib;

namespace Diag.Collect.Products.Shared.Dlp.Detection
{
    /// <summary>Map ids for Detection.</summary>
    public class MapIdsDetection
    {
        public const string Data                = "DlpDetection.Dir.Data";
        public const string Installation        = "DlpDetection.Dir.Installation";
        public const string Jre                 = "DlpDetection.Dir.Jre";
        public const string Server              = "DlpDetection.Dir.Server";
        public const string ServerData          = "DlpDetection.Dir.ServerData";
        public const string Services            = "DlpDetection.Dir.Services";
        public const string ServiceVersion      = "DlpDetection.Info.ServiceVersion";
    }

    internal class MapNamesLinux
    {
        /// <summary>
        /// Each call builds a new, empty dictionary, so no MapName entries are defined for Linux
        /// here.
        /// </summary>
        public Dictionary<MapName, string> Create() => new Dictionary<MapName, string>();
    }
}
