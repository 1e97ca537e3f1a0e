using System;
using System.IO;
using System.Net;

using Diag.Database;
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
