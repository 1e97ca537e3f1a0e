/*
 * Runs a Windows tool for a WSS product and archives its output as a text document. OnExecute
 * resolves the executable, lets a subclass build the arguments through OnArgs, and runs the
 * process with the current command-line settings. It then archives the output under the mapped
 * base view. Subclasses supply the tool, the argument template, the archive name and the view
 * name. FromCloudStatus is an OnArgs helper that fills the template from the cloud detection
 * result.
 */
using System;
using System.IO;
using Diag.Collect.Win.Api;
using Diag.CmdLineCommands;
using Diag.Lib;
using Diag.Script;
using Diag.Database.Models.DalreLin;
using Diag.Wss;

namespace Diag.Collect.Products.Win.Wss.Cmds
{
    public abstract class WssProcess : DbWriteCmd
    {
        /// <summary>
        /// Set at the start of each run and passed to the archive step.
        /// </summary>
        private string _uniqueName;

        protected abstract string AppName { get; }
        protected abstract string Args { get; }
        protected abstract string ArchiveName { get; }
        protected abstract string ViewName { get; }

        protected virtual string OnArgs(UserData userData)
        {
            return Args;
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // Create process
                _uniqueName = CreateUniqueName();
                var exeFile = GetExecutable(userData.SdMaps);
                var args = OnArgs(userData);
                // Null or empty arguments stop the run. FromCloudStatus returns null when the
                // cloud status is unusable or not protected.
                if (args.IsNullOrEmpty())
                    return CmdResult.Error("Invalid Cloud Protection status");
                var cmdLine = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
                var process = ProcessInput.CreateCollectProcess(exeFile, args, cmdLine);

                // Run
                using (var execute = new Execute(process))
                {
                    var processOutput = execute.Run(message);

                    // Archive
                    var viewPath = userData.SdMaps.Find("Wss.View.BaseView") + "\\" + ViewName;
                    var archiveSettings = new ProcessOutputInfo
                    {
                        ArchivePath = $"Documents/{FamilyName.FamilyShortName.DalreLin}/{ArchiveName}",
                        Format = SdArchiveFormat.AsText,
                        Encoding = SdArchiveEncoding.Auto,
                        ViewPath = viewPath,
                        NameSpace = CreateUniqueName()
                    };
                    processOutput.Archive(userData, this, message, archiveSettings, _uniqueName);
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Collect);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        protected string FromCloudStatus(UserData userData)
        {
            // Detection runs once if it has not run yet. If the response is invalid, it runs once
            // more with a timeout of 20000.
            if (!WssCloudDetect.Current.HasRun)
                WssCloudDetect.Current.IsDetected(userData);
            if (!WssCloudDetect.Current.IsResponseValid)
            {
                WssCloudDetect.Current.TimeOut = 20000;
                WssCloudDetect.Current.IsDetected(userData);
            }
            if (!WssCloudDetect.Current.IsResponseValid) return null;

            var wssStatus = WssCloudDetect.Current.AsWssStatus;
            // Args is used as a format template, with the pod ingress filling its placeholder. A
            // missing or unprotected status gives null.
            return !(wssStatus?.IsProtected == true) ? null : string.Format(Args, wssStatus.PodIngress);
        }

        private string GetExecutable(SdMaps sdMaps)
        {
            // Only wssad.exe is looked up in the path map. Any other tool is taken from the
            // Windows system directory.
            if (AppName == "wssad.exe")
                return sdMaps.Find("Wss.File.WssadExe");
            return Path.Combine(Environment.SystemDirectory, AppName);
        }
    }
}
