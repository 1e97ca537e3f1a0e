/*
 * Builds the path map record for the WSS agent. The install directory is read from the "Path"
 * value under the agent key in the 64-bit registry view, and wssad.exe is joined onto it. The
 * view, data directory and short name are fixed values.
 */
using System;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Reports.Wss;
using Microsoft.Win32;
using System.IO;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Wss.Agent
{
    class MapInfo
    {
        internal const string WssAgentBaseRegKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Alvovio\\WSS Agent";

        // WssAgentComponent
        static internal MapIdsWssInfo Create()
        {
            var programFiles = GetProgramDirFromReg();
            var wssadExe = Path.Combine(programFiles, "wssad.exe");
            return new MapIdsWssInfo
            {
                BaseView = WssAgent.BaseView,
                ProgramFiles = programFiles,
                ProgramData = Names.ProgramData,
                WssadExeFile = wssadExe,
                ProductShortName = ProductShortName.WssAgent,
            };
        }

        private static string GetProgramDirFromReg()
        {
            try
            {
                using (var regKey = RegKey.Open(OsRedirection.Key64, WssAgentBaseRegKey))
                {
                    // A missing key gives an empty directory, so Path.Combine leaves the
                    // executable path as just "wssad.exe".
                    if (regKey == null) return string.Empty;
                    return regKey.GetValue("Path", RegistryValueOptions.None).StringValue;
                }
            }
            catch (Exception e)
            {
                // A failure is returned as text instead of thrown, so Create still builds a
                // record, with this text as the directory.
                return "Exception: " + e.Message;
            }
        }
    }
}
