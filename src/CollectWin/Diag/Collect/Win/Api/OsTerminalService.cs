/*
 * Records the Terminal Services state as one WinTerminalServiceCache per run. Native version info
 * decides the mode from the suite mask, and the Terminal Server registry settings are read only on
 * a terminal-capable NT system. The record is enqueued whether or not settings were read, so a
 * NotAvailable mode or default field values are still written. Cancellation ends as Canceled, and
 * other exceptions are logged and reported as an error.
 */
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Lib;
using Diag.Script;
using System;
using Diag.Database.Models.Win;
using System.ComponentModel;

namespace Diag.Collect.Win.Api
{
    public class OsTerminalService : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Terminal Service  Information";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var termServices = new WinTerminalServiceCache();
                var osVersionInfo = new OsApi.OSVERSIONINFOEX(true);

                // Settings are only read on NT when a terminal suite bit is set. Otherwise the
                // mode is NotAvailable and the other fields keep their defaults.
                if (OsApi.GetVersionEx(ref osVersionInfo) &&
                    osVersionInfo.dwPlatformId == OsApi.PlatformId.Win32NT &&
                    (osVersionInfo.wSuiteMask & (OsApi.Suite.Terminal | OsApi.Suite.SingleUserTS)) != 0)
                {
                    // When SingleUserTS is set, the mode is RemoteDesktop, even if the Terminal bit is
                    // also set. Terminal alone gives ApplicationServer.
                    if ((osVersionInfo.wSuiteMask & OsApi.Suite.SingleUserTS) == OsApi.Suite.SingleUserTS)
                    {
                        termServices.Mode = Database.Models.Win.WinTerminalService.Enums.ModeType.RemoteDesktop.ToString();
                    }
                    else
                    {
                        termServices.Mode = Database.Models.Win.WinTerminalService.Enums.ModeType.ApplicationServer.ToString();
                    }

                    //Get the basic terminal settings
                    try
                    {
                        // The key is opened in the 64-bit view. An invalid key, or a
                        // Win32Exception from opening or reading, leaves the remaining fields at
                        // their defaults while the mode already chosen is kept.
                        using (RegKey key = new RegKey(OsRedirection.Win64, @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Terminal Server", false).Open())
                        {
                            if (key.IsValid)
                            {
                                // Each flag is read with false as the fallback, and IsLoginEnabled
                                // is stored as the inverse of fDenyTSConnections.
                                termServices.IsDenyTsConnections = key.GetValueAsBool("fDenyTSConnections", false);
                                termServices.IsLoginEnabled = !termServices.IsDenyTsConnections;
                                termServices.IsDeleteTempDirsOnExit = key.GetValueAsBool("DeleteTempDirsOnExit", false);
                                termServices.IsPerSessionTempDir = key.GetValueAsBool("PerSessionTempDir", false);
                                // Takes this process's SESSIONNAME, or "Console" when the variable
                                // is unset; it is only filled when the key is valid.
                                termServices.Session = Environment.GetEnvironmentVariable("SESSIONNAME") ?? "Console";
                            }
                        }
                    }
                    catch (Win32Exception)
                    {
                        //Eat this exception
                    }
                }
                else
                {
                    termServices.Mode = Database.Models.Win.WinTerminalService.Enums.ModeType.NotAvailable.ToString();
                }
                // Update the database
                Enqueue(termServices, message);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(e.Message, false);
            }
        }
    }
}
