using System;
using System.IO;
using System.Net;

using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Api
{
    /// <summary>
    /// Process the PacFile information for this machine as stored in the registry
    /// </summary>
    public class PacFile : DbWriteCmd
    {
        //Have we run this method yet
        private static bool _isCollected = false;
        //The archive path
        private const string ArchivePath = "Documents/Os/PacFile.txt";
        //Get the report namespace
        public override string NameSpace =>new ObjectName().Namespace;
        //Set the initial message title
        protected override string InitialTitle => "Collecting PAC File";
        //The path of the view
        public string ViewPath { get; set; } = null;

        /// <summary>
        /// Reads the PAC file URL (AutoConfigURL of the user's Internet Settings), fetches the
        /// script and archives it as text, with a view when ViewPath is set. Runs once per process;
        /// no URL means nothing to collect.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            if (_isCollected) return CmdResult.Ok();
            _isCollected = true;

            using (var key = RegKey.Open(OsRedirection.Native, @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
            {
                var url = key.IsValid ? key.GetValueAsString("AutoConfigURL") : null;
                if (url.IsNullOrEmpty()) return CmdResult.Ok();

                var text = GetPacFile(url);
                var id = ProcessOutputArchive.ArchiveString(text, userData, this, message, ArchivePath, SdArchiveEncoding.UTF8, SdArchiveFormat.Text, url);

                if (ViewPath != null)
                    Enqueue(new ViewEditorItem(ViewPath, id, ViewEditorItem.IdDbType.SdArchiveItem).AsSdView(SdCmdId), message);
            }

            return CmdResult.Ok();
        }
        /// <summary>
        /// Get the textual version of the Pac File script.
        /// </summary>
        /// <param name="url">The url to call to Get the Pac File.</param>
        /// <returns>The output of Get Pac File or exception message.</returns>
        private string GetPacFile(string url)
        {
            try
            {
                // Any failure gives back a text message rather than throwing, so the caller always
                // has a string it can store.
                using (SdWebRequest webRequest = SdWebRequest.Create(url))
                {
                    webRequest.Method = "GET";
                    // The timeout is in milliseconds, so 30000 means 30 seconds.
                    webRequest.Timeout = 30000;
                    webRequest.IgnoreCertificate = false;

                    using (SdWebResponse webResponse = webRequest.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (WebException e)
            {
                try
                {
                    // Retrieve the actual error from the stream reader
                    using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
                    {
                        return reader.ReadToEnd();
                    }
                }
                catch (Exception pex)
                {
                    LogFile.Current.Write(pex);
                    // The message contains the URL and the exception message, so it can be shown
                    // in place of the script.
                    return "Exception while GET Pac File from url: " + url + ".  Exception Message: " + pex.Message;
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return "Exception while GET Pac File from url: " + url + ".  Exception Message: " + ex.Message;
            }
        }
    }
}
