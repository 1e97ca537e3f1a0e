/*
 * Archives the raw cloud detection response as a JSON file under the WSS base view. Detection runs
 * only if no earlier command ran it, and is retried once with a 20 second timeout when the
 * response is invalid. Cancellation ends as a Canceled result; any other exception is logged and
 * reported as an error.
 */
using System;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

using Diag.Wss;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;

namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public class ThreatPulse : DbWriteCmd
    {
        string _uniqueName;

        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting ThreatPulse output";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // Passed as the source to Archive; the NameSpace in the output info comes from a
                // second CreateUniqueName call.
                _uniqueName = CreateUniqueName();

                // Same detection and retry order as MtrToVip; whichever command runs first does
                // the network call.
                if (!WssCloudDetect.Current.HasRun)
                {
                    WssCloudDetect.Current.IsDetected(userData);
                }
                if (!WssCloudDetect.Current.IsResponseValid)
                {
                    WssCloudDetect.Current.TimeOut = 20000;
                    WssCloudDetect.Current.IsDetected(userData);
                }
                if (!WssCloudDetect.Current.IsResponseValid)
                {
                    // Without a valid response the command still returns Ok with a message, so
                    // missing cloud access is not counted as a failure.
                    return CmdResult.Ok("Did not receive a ThreatPulse response");
                }

                string viewPath = $"{userData.SdMaps.Find("Wss.View.BaseView")}\\ThreatPulse Output";
                // ArchivePath comes from WssStatus, so this file's archive location is set there.
                ProcessOutputInfo info = new ProcessOutputInfo
                {
                    ArchivePath = WssStatus.ArchivePath,
                    Encoding = SdArchiveEncoding.AsciiNoBom,
                    Format = SdArchiveFormat.Json,
                    ViewPath = viewPath,
                    NameSpace = CreateUniqueName()
                };
                ProcessOutput po = new ProcessOutput {IsStandardOutputOnly = true};
                // The raw detection response is archived as JSON text.
                po.StandardOutput.Append(WssCloudDetect.Current.Response);
                po.Archive(userData, this, message, info, _uniqueName);

                return CmdResult.Ok();
            }

            catch (OperationCanceledException)
            {
                // Cancellation becomes a Canceled result here instead of being rethrown.
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }
    }
}
