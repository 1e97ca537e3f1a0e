/*
 * Shared WSS constants: the agent executable name, the agent's data folder under the common
 * application-data directory, and the map keys for the trace-session archive group and the view
 * base path.
 */
using System;
using System.IO;

namespace Diag.Collect.Products.Win.Wss
{
    public class Names
    {
        public const string WssadExe = "wssad.exe";
        /// <summary>
        /// Recomputed on each access from the common application-data folder.
        /// </summary>
        public static string ProgramData => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Alvovio WSS Agent");
        public const string WssTraceSession = "Wss.TraceSession";
        public const string WssViewBase = "Wss.View.BaseView";
    }
}
