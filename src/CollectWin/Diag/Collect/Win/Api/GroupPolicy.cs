/*
 * Runs the Windows gpresult tool and stores its report in the diagnostic archive. OnExecute
 * creates a unique name, keeps it in a field and then calls AsText, which starts gpresult with /R
 * /Z and hands the captured output to Archive under that name. AsHtml takes another route:
 * gpresult writes an HTML report into the private temp folder, and the file is read back, written
 * into the archive and registered with its own archive cache row and view entry. If that run
 * fails, it falls back to archiving the process output. Both routes run the gpresult.exe found in
 * the system directory.
 */
using Diag.CmdLineCommands;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using static Diag.SdOs;
using Diag.Script;
using System;
using System.IO;
using System.ServiceProcess;
using System.Text;

namespace Diag.Collect.Win.Api
{
    public class GroupPolicy : DbWriteCmd
    {
        private const string GpResultExe = @"gpresult.exe";
        private const string GpResultHtml = @"GpResult.html";

        /// <summary>
        /// Set at the start of each OnExecute run and passed as the source name of every archived
        /// item, so AsText and AsHtml rely on it being set before they run.
        /// </summary>
        string _uniqueName;

        public override string NameSpace { get => new ObjectName().Namespace; }

        protected override string InitialTitle => "Collecting Group Policy HTML output";

        /// <summary>
        /// Cancellation is checked once more after archiving, so a request made while gpresult ran
        /// still yields Canceled rather than Ok. Any other exception is logged to the database and
        /// turned into an error result carrying its message.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                _uniqueName = CreateUniqueName();
                AsText(userData, message);

                message.CheckCancellation();
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), LogType.Exception, logInProgress: false);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        private void AsText(UserData userData, Message message)
        {
            string gpResultExePath = Path.Combine(Environment.SystemDirectory, GpResultExe);

            var cmdLineSdExe = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
            // /R asks gpresult for the summary report and /Z for its most verbose level.
            var input = ProcessInput.CreateCollectProcess(gpResultExePath, "/R /Z", cmdLineSdExe);
            using (var execute = new Execute(input))
            {
                // The output is archived whether or not the run succeeds; only the
                // IsStandardOutputOnly flag set here differs between the two cases.
                if (execute.TryRun(message, out var output))
                {
                    output.IsStandardOutputOnly = true;
                }
                else
                {
                    output.IsStandardOutputOnly = false;
                }

                var info = new ProcessOutputInfo
                {
                    ArchivePath = @"Documents/Os/GpResult.txt",
                    Encoding = SdArchiveEncoding.UTF8,
                    Format = SdArchiveFormat.TXT,
                    ViewPath = @"Permissions\Group Policy\GpResult.txt",
                    NameSpace = CreateUniqueName()
                };

                output.Archive(userData, this, message, info, _uniqueName);
            }
        }

        private void AsHtml(UserData userData, Message message, PlatformId platformId)
        {
            var gpResultExePath = Path.Combine(Environment.SystemDirectory, GpResultExe);
            var gpResultHtmlPath = Path.Combine(userData.PrivateTemp.Dir, GpResultHtml);

            var cmdLineSdExe = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
            var input = ProcessInput.CreateCollectProcess(gpResultExePath, $"/H {gpResultHtmlPath}", cmdLineSdExe);

            //entire path is included since the only item that will end up in the archive
            // and is the converted HTML file which is now text 
            const string archivePath = "Documents/Os/GpResult.html";
            const string viewPath = @"Permissions\Group Policy\GpResult.html";
            using (var execute = new Execute(input))
            {
                if (execute.TryRun(message, out var output))
                {
                    // Success means gpresult wrote the HTML file at the temp path given with /H;
                    // the whole file is read as one string and written into the archive as text.
                    string htmlStr = File.ReadAllText(gpResultHtmlPath);

                    var item = new ArchiveText(archivePath, htmlStr);
                    userData.Sdz3File.Write(item, this);

                    const SdArchiveFormat format = SdArchiveFormat.HTML;
                    // The id comes from the item's path in the archive combined with the platform,
                    // and the same id links the cache row to the view entry below.
                    var id = item.PathInArchive.Sha256OsId(platformId);
                    var sdArchiveCache = new SdArchiveCache
                    {
                        Id = id,
                        ArchivePath = archivePath,
                        DatabaseTypeStr = SdArchiveDatabaseType.NA.ToString(),
                        DatabaseTypeId = string.Empty,
                        DirId = string.Empty,
                        EncodingTypeStr = SdArchiveEncoding.UTF8.ToString(),
                        FormatTypeStr = format.ToString(),
                        FsFileCreated = DateTimeOffset.Now,
                        FsFileModified = DateTimeOffset.Now,
                        FsFileSize = htmlStr.Length,
                        Source = _uniqueName,
                    };
                    userData.DbConfig.Enqueue(sdArchiveCache);

                    var viewEditorItem = new ViewEditorItem(viewPath, id, ViewEditorItem.IdDbType.SdArchive);
                    var view = viewEditorItem.AsSdView(NameSpace);
                    userData.DbConfig.Enqueue(view);
                }
                else
                {
                    output.IsStandardOutputOnly = false;

                    var info = new ProcessOutputInfo
                    {
                        ArchivePath = archivePath,
                        Encoding = SdArchiveEncoding.UTF8,
                        Format = SdArchiveFormat.TXT,
                        ViewPath = viewPath,
                        NameSpace = CreateUniqueName()
                    };
                    output.Archive(userData, this, message, info, _uniqueName);
                }
            }
        }
    }
}
