/*
 * Holds the chosen logging settings for the Protection Engine Server: an ETW trace plus CSAPI
 * logging options. InitForUi fills in defaults, and Clone gives the dialog a copy to edit.
 * IsLoggingEnabled and LoggingUiAsStr are computed from the current values on every read.
 */
using System.Collections.Generic;
using System.Text;
using Diag.Collect.LogProd;
using Diag.Collect.Win.Lib;
using Diag.Collect.Win.Ui.Controls.Etw;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Products.Win.Pe.Server.LogUi
{
    public class PeServerUiState : LoggingUiState
    {
        public override bool IsLoggingEnabled => CheckIfLogging();

        public override string LoggingUiAsStr => GetAsString();

        [Reactive]
        public EtwTrace EtwTrace { get; set; }
        public bool IsV9 { get; set; }

        [Reactive]
        public bool IsCsapiEnabled { get; set; }
        public List<CsApiLogStatus> CsApiLogStatuses { get; set; }

        [Reactive]
        public CsApiLogStatus CsApiLogStatus { get; set; }

        [Reactive] 
        public string Section { get; set; }

        [Reactive] 
        public long FileSizeLimit { get; set; }

        [Reactive] 
        public int MaxLogFiles { get; set; }

        public PeServerUiState InitForUi(string componentTitle, string componentShortname,
            bool isV9)
        {
            ComponentTitle = componentTitle;
            ComponentShortname = componentShortname;
            IsV9 = isV9;
            IsCsapiEnabled = true;
            CsApiLogStatuses = CsApiLogStatus.CreateStatuses(IsV9);
            // The default level is the status whose Level is 5; Find gives null if the list has no
            // such status.
            CsApiLogStatus = CsApiLogStatuses.Find(p => p.Level == 5);
            Section = string.Empty;
            FileSizeLimit = 500000;
            MaxLogFiles = 5;
            EtwTrace = Wpp.CreateDefaultEtwTrace();
            return this;
        }

        /// <summary>
        /// The trace is cloned through EtwTrace.Clone, while the status list and the selected
        /// status are shared by reference with the original.
        /// </summary>
        public PeServerUiState Clone()
        {

            return new PeServerUiState
            {
                ComponentTitle = ComponentTitle,
                ComponentShortname = ComponentShortname,
                IsSilentUi = IsSilentUi,
                EtwTrace = EtwTrace.Clone(),
                IsV9 = IsV9,
                IsCsapiEnabled = IsCsapiEnabled,
                CsApiLogStatuses = CsApiLogStatuses,
                CsApiLogStatus = CsApiLogStatus,
                Section = Section,
                FileSizeLimit = FileSizeLimit,
                MaxLogFiles = MaxLogFiles
            };
        }

        private bool CheckIfLogging()
        {
            // Logging counts as on when the trace type is anything but Disabled, or when CSAPI is
            // enabled; for example, a Disabled trace with CSAPI off gives false.
            if (EtwTrace.Type != EtwTrace.TraceType.Disabled) return true;
            return IsCsapiEnabled
                ;
        }

        private string GetAsString()
        {
            StringBuilder sb = CreateStringBuilder();
            sb.AppendLine(EtwTrace.LogUiAsStr);
            sb.AppendLine();
            sb.AppendLine(BreakWith("Protection Engine Server"));
            sb.AppendLine();
            string csapi = IsCsapiEnabled ? "enabled" : "disabled";
            // For example, CSAPI on with a status named Debug gives "CSAPI logging is enabled with
            // Debug", and CSAPI off gives "CSAPI logging is disabled".
            string level = IsCsapiEnabled ? $" with {CsApiLogStatus.Name}" : string.Empty;
            sb.AppendLine($"CSAPI logging is {csapi}{level}");
            // Section, file size limit and file count are listed only for V9.
            if (!IsV9) return sb.ToString();
            sb.AppendLine($"Section is {Section}");
            sb.AppendLine($"File Size Limit is {FileSizeLimit}");
            sb.AppendLine($"Max Log File is {MaxLogFiles}");

            return sb.ToString();
        }
    }
}
