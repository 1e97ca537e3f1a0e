/*
 * Run ping announcing a program start. The constructor sets Module to "Run" and records the
 * machine and session ids, the UI .NET version, silent or gui mode and the edition as parameters,
 * reading the values once at construction.
 */
namespace Diag.Telemetry.Reporting
{
    public class Run : Ping
    {
        public enum EditionType
        {
            Consumer,
            Enterprise,
            Viewer,
            Tests,
            BrileRoViewer
        }

        /// <summary>
        /// Diag.Properties is written out because a bare Properties here would resolve to
        /// Diag.Telemetry.Properties.
        /// </summary>
        public string Platform => Diag.Properties.Current.IsDatabaseSystemUnix ? Diag.Properties.Current.DatabaseSystem.PlatformId.ToString() : "Windows";

        public string UiDotNet => Diag.Properties.Current.UiDotNet.ToString();

        public string Type => Diag.Properties.Current.IsSilent ? "silent" : "gui";

        public Run(EditionType editionType)

        {
            Module = "Run";
            ParameterList.Add(new Parameter("Machine_Id",MachineId));
            ParameterList.Add(new Parameter("Session_Id", SessionId));
            ParameterList.Add(new Parameter("DotNetCLR", UiDotNet));
            ParameterList.Add(new Parameter("RunType", Type));
            // IsLocalAdmin is derived from the edition alone: "yes" only for Enterprise.
            ParameterList.Add(new Parameter("IsLocalAdmin", editionType == EditionType.Enterprise ? "yes" : "no"));
            ParameterList.Add(new Parameter("Edition", editionType.ToString()));
            ParameterList.Add(new Parameter("IdDateTime", string.Empty));
        }
    }
}
