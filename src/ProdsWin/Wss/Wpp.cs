/*
 * Builds the default ETW trace settings for Wss by filling one EtwTrace object with a fixed
 * provider list, information level, circular logging and a single archive group, and returning it
 * to the caller.
 */
using System.Collections.Generic;
using Diag.Collect.Win.Lib;

namespace Diag.Collect.Products.Win.Wss
{
    /// <summary>
    /// Default ETW trace for Wss, tracing the four listed providers into one circular file (WPP logging without a reboot).
    /// </summary>
    public class Wpp
    {
        /// <summary>
        /// One static list built once and handed to every trace that CreateDefaultEtwTrace returns.
        /// </summary>
        private static List<EtwGuid> EtwGuids = new List<EtwGuid>
        {
            new EtwGuid(true, "Session", "292EFCAB-AA48-450B-9F4B-2E79E5B3EC16"),
            new EtwGuid(true, "Service", "5E22E1A3-B42A-415D-A78B-6306175AA9E6"),
            new EtwGuid(true, "Ui", "5F0A4F97-63E7-4FD3-AFCD-8590C210D2F2"),
            new EtwGuid(true, "Kernel", "FAA444E7-5297-482C-88CE-CE7AFFA4C31E"),
        };

        public static EtwTrace CreateDefaultEtwTrace(string baseView)
        {
            // A new object is built on each call; with circular logging the 500 MB size caps the
            // file, and the oldest events are overwritten once it is full.
            EtwTrace etwTrace = new EtwTrace
            {
                ProductShortName = ProductName.ProductShortName.Wss,
                ArchiveSubDir = FamilyName.FamilyShortName.Wss.ToString(), // wss\
                Type = EtwTrace.TraceType.Log,
                EtwGuids = EtwGuids,
                Level = EtwTrace.TraceLevelType.Information,
                Logging = EtwTrace.LoggingType.Circular,
                MaxFileSizeMb = 500,
                ArchiveGroups = new List<string> { Names.WssTraceSession }
            };

            return etwTrace;
        }
    }
}
