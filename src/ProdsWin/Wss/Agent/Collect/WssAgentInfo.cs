/*
 * Collector command that records the WSS Agent operation mode. OnExecute calls WriteOperationMode.
 * That method reads the x-om value from the agent's key in the 64-bit registry view, maps the code
 * to a readable label and enqueues it as the OperationMode variable. Failures inside
 * WriteOperationMode are written to the log file and not rethrown, so they do not reach the result
 * handling in OnExecute.
 */
using System;
using System.Collections.Generic;

using Microsoft.Win32;

using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Wss.Agent.Collect
{
    /// <summary>
    /// WSS Agent - retrieve WSS Agent settings. 
    /// Records key=value
    ///  WssAgentInfo : OperationMode = Local Enforcement
    /// </summary>
    public class WssAgentInfo : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        public string BaseDir { get; set; }

        /// <summary>
        /// Maps the x-om codes to display labels. Codes not listed here fall back to the Cloud
        /// Enforcement label.
        /// </summary>
        private static Dictionary<string, string> _operationModes = new Dictionary<string, string>()
        {
            { "CE", "Cloud Enforcement" },
            { "CZ", "Cloud Enforcement (Customer 0)" },
            { "CU", "Cloud Enforcement (Invalid Customer)" },
            { "LE", "Local Enforcement" },
            { "LU", "Local Enforcement (Invalid Customer)" },
            { "UE", "Unknown" },
        };
        #region IScript members

        protected override string InitialTitle => "Collecting WSS Agent information";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                WriteOperationMode(userData);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
                LogFile.Current.Write(e);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }
        #endregion
        #region Implementation
        private void WriteOperationMode(UserData userData)
        {
            try
            { 
                // Cloud Enforcement is the default when the value is missing or its code is not in
                // the table. For example, "LE" gives "Local Enforcement", while "XX" keeps "Cloud
                // Enforcement".
                string defaultSettingString = _operationModes["CE"];
                RegValue rv;
                if (RegKeyStatic.TryGetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\WSS Agent", "x-om", OsRedirection.Bits64, out rv) &&
                    _operationModes.TryGetValue(rv.StringValue, out string value))
                {
                    defaultSettingString = value; // Something nicer to display
                }
                Enqueue(SdVarCache.Create(ProductName.ProductShortName.WssAgent, "OperationMode", defaultSettingString, new ObjectName()));
            }
            catch (Exception ex)
            {
                // This goes to the log file only. Unlike the handler in OnExecute, it writes
                // nothing to the database.
                LogFile.Current.Write(ex);
            }
        }
        #endregion
    }
}
