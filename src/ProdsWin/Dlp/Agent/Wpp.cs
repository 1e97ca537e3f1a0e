using System.Collections.Generic;
using Diag.Collect.Win.Lib;
using static Diag.FamilyName;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Dlp.Agent
{
    internal class Wpp
    {
        public const string DlpAgentTraceSession = "DlpAgent.TraceSession";

        /// <summary>
        /// All four providers are selected. This one static list instance is handed to every
        /// trace that is created.
        /// </summary>
        private static List<EtwGuid> EtwGuids = new List<EtwGuid>
                                                {
                                                    new EtwGuid(isSelected: true, name: "vfsmfd1", guid: "3D303C15-A900-4F93-8C69-6765435619AA"),
                                                    new EtwGuid(isSelected: true, name: "vfsmfd2", guid: "12BFE6C1-6C41-45C8-9645-CDB055971771"),
                                                    new EtwGuid(isSelected: true, name: "vrtam", guid: "91749D7B-F9AD-406E-942D-86F805D4EEAD"),
                                                    new EtwGuid(isSelected: true, name: "vnwcd", guid: "DC1E3594-42F2-491B-B314-80781CD7213C")
                                                };

        /// <summary>
        /// Builds a circular user-mode session (WPP logging without a reboot) capped at 500 MB, so the file size stays bounded by
        /// overwriting the oldest events. It is archived under the Dlp family subdirectory in the
        /// DlpAgent.TraceSession group.
        /// </summary>
        public static EtwTrace CreateDefaultEtwTrace(string baseView)
        {
            return new EtwTrace
                   {
                       ProductShortName = ProductShortName.DlpAgent,
                       ArchiveSubDir = FamilyShortName.Dlp.ToString(),
                       Type = EtwTrace.TraceType.Log,
                       EtwGuids = EtwGuids,
                       Level = EtwTrace.TraceLevelType.Information,
                       Logging = EtwTrace.LoggingType.Circular,
                       MaxFileSizeMb = 500,
                       ArchiveGroups = new List<string>
                                       {
                                           DlpAgentTraceSession
                                       }
                   };
        }
    }
}
