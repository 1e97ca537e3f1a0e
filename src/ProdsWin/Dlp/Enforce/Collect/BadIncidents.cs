/*
 * Decides whether the DLP Enforce server holds any incident files and whether any of them are
 * marked bad, then queues that verdict as the cached variable DlpEnforce.IsBadIncidents for later
 * steps to read. Cancellation becomes a canceled result. Any other exception is logged to the
 * database and reported as an error result.
 */
using System;
using System.IO;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Dlp.Enforce.Collect
{
    public class BadIncidents : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override Unique Unique => Unique.PerDataSet;
        protected override string InitialTitle => "Checking for Dlp Enforce Bad Incidents";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var pathToIncidents = System.IO.Path.Combine(userData.SdMaps.Find("DlpEnforce.Dir.Server"), "Protect\\incidents");
                var badIncidents = "NoIncidents";
                // There are three outcomes. A missing or empty incidents tree gives NoIncidents.
                // Files present but none ending in .bad gives Incidents. A single .bad file at any
                // depth, such as incidents\x\a.bad, gives BadIncidents. Both scans search all
                // subdirectories.
                if (Directory.Exists(pathToIncidents) && Directory.EnumerateFiles(pathToIncidents, "*.*", SearchOption.AllDirectories).Any())
                {
                    badIncidents = Directory.EnumerateFiles(pathToIncidents, "*.bad", SearchOption.AllDirectories).Any() == true ? "BadIncidents" : "Incidents";
                }
                // The result is queued as a cached variable for later steps rather than returned.
                // It is written under the DlpEnforce product short name.
                var sdVarCache = SdVarCache.Create("DlpEnforce.IsBadIncidents", ProductName.ProductShortName.DlpEnforce, badIncidents, new ObjectName());
                Enqueue(sdVarCache);
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Exception);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }
    }
}
