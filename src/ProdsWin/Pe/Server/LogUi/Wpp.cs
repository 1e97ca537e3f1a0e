/*
 * Supplies the default ETW trace for the Protection Engine Server. It holds a fixed table of
 * nineteen named providers, each flagged true, and a factory that wraps them in a trace with
 * preset level, file mode, size and archive settings.
 */
using System.Collections.Generic;
using Diag.Collect.Win.Lib;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi
{
    internal class Wpp
    {
        /// <summary>
        /// Also used as the single archive group name in every default trace.
        /// </summary>
        public const string SpeServerTraceSession = "SpeServer.TraceSession";
        /// <summary>
        /// One static list: every trace from CreateDefaultEtwTrace gets this same instance, so
        /// changing its contents through one trace changes it for all of them.
        /// </summary>
        private static List<EtwGuid> EtwGuids = new List<EtwGuid>
        {
            new EtwGuid(true, "ccWPPGUID", "86EE033A-2259-4e4e-82BC-79C7FB353D27"),
            new EtwGuid(true, "ccSetDriver", "A19D085E-2BF5-4cac-9447-A842132FC7A9"),
            new EtwGuid(true, "cp3", "EE9CFC3A-1203-4CFD-8331-80090B612D87"),
            new EtwGuid(true, "cxWPPGUID", "8E5A290B-E237-467E-8174-FDD8707245B2"),
            new EtwGuid(true, "defutilsWPPGUID", "21CE9426-94D5-4569-BFDA-8316E782408B"),
            new EtwGuid(true, "disarm", "1D1246FF-168E-47A1-991C-9F27D07A91CD"),
            new EtwGuid(true, "DULUXWPPGUID", "2333B2FB-B193-4DFE-9B38-4304567B3B99"),
            new EtwGuid(true, "LUXWPPGUID", "cb396935-9102-4f2a-9e32-8f4cd00738cb"),
            new EtwGuid(true, "microdefsWPPGUID", "7B47BF11-0840-436B-9FD9-9C7C6D389679"),
            new EtwGuid(true, "SEF", "42784EF3-79EA-491D-AE13-701471D3435F"),
            new EtwGuid(true, "Star_Platform", "687DE5F6-F615-49BA-86ED-905292ED3B65"),
            new EtwGuid(true, "LordeLin_Libs", "57342471-895D-4984-87BD-8AE24D2E2A25"),
            new EtwGuid(true, "SmartListing", "030C12D4-5A90-44A9-9D08-99EBED1C785A"),
            new EtwGuid(true, "LordeLin_Main", "9B59A3AB-9BE6-4733-87DA-016F20D1F7D6"),
            new EtwGuid(true, "fides", "510DB237-FE83-40A5-9AC7-23F951516925"),
            new EtwGuid(true, "sepWPPGUID", "FD7A03BB-C60D-421d-BC3A-B41D39F2786B"),
            new EtwGuid(true, "StaticDataScanner", "26739461-97CC-497a-9BAC-EAA8501DFE81"),
            new EtwGuid(true, "stic", "8EDB2A31-B286-483A-993F-92E25883711B"),
            new EtwGuid(true, "Stargate", "01F15701-1151-4358-8B4C-1EABF2353A79")
        };

        /// <summary>
        /// Each call returns a new trace, WPP logging without a reboot, at the verbose level, a 500 MB file limit, and one
        /// archive group named after SpeServerTraceSession.
        /// </summary>
        public static EtwTrace CreateDefaultEtwTrace()
        {
            return new EtwTrace
            {
                ProductShortName = ProductName.ProductShortName.SpeServer,
                ArchiveSubDir = FamilyName.FamilyShortName.Spe.ToString(),
                Type = EtwTrace.TraceType.Log,
                EtwGuids = EtwGuids,
                Level = EtwTrace.TraceLevelType.Verbose,
                Logging = EtwTrace.LoggingType.Circular,
                MaxFileSizeMb = 500,
                ArchiveGroups = new List<string> { SpeServerTraceSession },
            }
                ;
        }
    }
}
