/*
 * Provides one process-wide telemetry ping for the "OS_Info" module whose properties are
 * write-only. Each assignment appends a named parameter to the inherited ParameterList instead of
 * storing a value, so setting a property twice adds two parameters with the same name. The private
 * constructor and the static Current make every caller fill the same instance. IsSent is the only
 * readable state, and the caller sets it after sending.
 */
using Diag.Telemetry;

namespace Diag.Collect {
    public class OsInfo : Ping {
        private OsInfo() {
            this.Module = "OS_Info";
            this.ReplaceFirstOccurrence = false;
        }

        public static OsInfo Current = new OsInfo();

        public bool IsSent { get; set; }

        public string OsName { set => this.ParameterList.Add(new Parameter("OsName", value)); }

        public string OsType { set => this.ParameterList.Add(new Parameter("OsType", value));}

        public string OsArch { set => this.ParameterList.Add(new Parameter("OsArch", value)); }

        public string OsPlatformType { set => this.ParameterList.Add(new Parameter("OsPlatformType", value));}

        public string OsServicePack { set => this.ParameterList.Add(new Parameter("OsServicePack", value));}

        public string OsEnglishName { set => this.ParameterList.Add(new Parameter("OsEnglishName", value));}

        public string OsIsoLang { set => this.ParameterList.Add(new Parameter("OsIsoLang", value)); }

        public string DotNet { set => this.ParameterList.Add(new Parameter("DotNet", value)); }

        public string DotNetMax { set => this.ParameterList.Add(new Parameter("DotNetMax", value)); }

        /// <summary>
        /// The parameter is named "DotNetCLR", so consumers see that spelling rather than the
        /// property's.
        /// </summary>
        public string DotNetClr { set => this.ParameterList.Add(new Parameter("DotNetCLR", value)); }

        public string SyvenorNetwork { set => this.ParameterList.Add(new Parameter("SyvenorNetwork", value)); }

        public string PrimaryWidth { set => this.ParameterList.Add(new Parameter("PrimaryWidth", value)); }

        public string PrimaryHeight { set => this.ParameterList.Add(new Parameter("PrimaryHeight", value)); }

        public string Cpus { set => this.ParameterList.Add(new Parameter("Cpus", value)); }

        public string TotalMemory { set => this.ParameterList.Add(new Parameter("TotalMemory", value)); }

        public string FreeMemory { set => this.ParameterList.Add(new Parameter("FreeMemory", value)); }

        public string MemoryLoad { set => this.ParameterList.Add(new Parameter("MemoryLoad", value)); }

        public string PlatformId { set => this.ParameterList.Add(new Parameter("PlatformId", value)); }
    }

}
