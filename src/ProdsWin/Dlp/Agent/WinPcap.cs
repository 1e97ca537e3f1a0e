/*
 * Adds a view of WinPcap and Npcap log files to the DLP Agent collection when either library is
 * present. Each library is judged present if its key under HKLM\Software opens in the 64-bit
 * registry view. Each one found adds its archive group, and a single archive-groups view under the
 * Pcap Log path is then queued. When neither is present, the command succeeds with nothing queued.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Database.Models.Win;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;
using JetBrains.Annotations;

namespace Diag.Collect.Products.Win.Dlp.Agent
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class WinPcap : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting WinPcap or Npcap files";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var isWinPcap = IsRegKey(userData, "WinPcap");
                var isNpcap = IsRegKey(userData, "Npcap");

                if (!isWinPcap && !isNpcap)
                {
                    // Products aren't detected, so nothing to collect
                    return CmdResult.Ok();
                }

                // Groups are added in a fixed order, so when both libraries are present the view
                // lists WinPcap.Logs before Npcap.Logs.
                var pcaps = new List<string>();
                if (isWinPcap)
                {
                    pcaps.Add("WinPcap.Logs");
                }

                if (isNpcap)
                {
                    pcaps.Add("Npcap.Logs");
                }

                var sdView = new ViewArchiveGroups
                             {
                                 Groups = pcaps,
                                 ViewType = SdViewType.ArchiveGroups,
                                 Path = "Applications\\Data Loss Prevention\\Agent\\Files\\Pcap Log"
                             }.AsSdView();

                Enqueue(sdView);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported separately, so a cancelled run is not logged to the
                // database as an exception.
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        private bool IsRegKey(UserData userData, string pcap)
        {
            try
            {
                // A null key counts as not installed. An exception while opening is logged and
                // also counts as not installed, so one failed lookup does not stop the other
                // check.
                using (var rk = RegKey.Open(OsRedirection.Bit64, $"HKEY_LOCAL_MACHINE\\Software\\{pcap}"))
                {
                    return rk != null;
                }
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
                return false;
            }
        }
    }
}
