/*
 * Detects WSS cloud protection by fetching status JSON from a fixed web endpoint and reading its
 * IsProtected flag. One shared instance keeps the result, and the lock plus HasRun make the
 * request at most once. Later calls reuse the stored response or, after a failure, return false.
 * The version part of the result is always empty.
 */
using System;
using System.Text.Json;
using Diag.Collect.Product;
using Diag.Lib;
using MapIdsWss = Diag.Reports.Wss.MapIdsWss;

namespace Diag.Collect.Products.Win.Wss
{
    public class WssCloudDetect : DetectBy
    {
        /// <summary>
        /// Static, so every caller locks on the same object.
        /// </summary>
        private static object _locker = new object();
        public static WssCloudDetect Current { get; } = new WssCloudDetect();

        public int TimeOut { get; set; } = 5000;
        internal bool HasRun { get; set; }
        internal string  Response { get; set; }
        internal bool IsResponseValid { get; set; }
        internal Exception Exception { get; set; }
        internal bool IsError { get; set; }
        internal string Error { get; set; }

        /// <summary>
        /// Parses Response again on every access; null while no response is stored.
        /// </summary>
        internal Diag.Wss.WssStatus AsWssStatus => Response != null ? Json.FromJsonString<Diag.Wss.WssStatus>(Response, Json.SystemTextJsonVersion) : null;

        public override (bool Detected, string Version) IsDetected(UserData userData)
        {
            // Checked outside the lock so that, once a response is stored, calls skip locking.
            if(IsResponseValid)
            {
                return AsWssStatus != null ? (AsWssStatus.IsProtected, string.Empty) : (false, string.Empty);
            }

            lock (_locker)
            {
                try
                {
                    // Rechecked under the lock, so a thread that waited while another fetched
                    // reuses that result, a failed one included.
                    if(HasRun)
                    {
                        return AsWssStatus == null ? (false, string.Empty) : (AsWssStatus.IsProtected, string.Empty);
                    }
                    
                    if(IsResponseValid)
                    {
                        Diag.Wss.WssStatus wss = AsWssStatus;
                        return wss == null ? (false, string.Empty) : (wss.IsProtected, string.Empty);
                    }

                    // TimeOut, 5000 by default, is passed to the request; the flags below are set
                    // only if Get returns without throwing.
                    Response = JsonWebRequest.Get("https://pod.threatpulse.com/api/v1/", TimeOut);
                    IsResponseValid = true;
                    HasRun = true;
                    Diag.Wss.WssStatus wssStatus = AsWssStatus;
                    return wssStatus == null ? (false, string.Empty) : (wssStatus.IsProtected, string.Empty);
                }
                catch (Exception ex)
                {
                    LogFile.Current.Write(ex);
                    Exception = ex;
                    IsError = true;
                    Error = ex.Message;
                    // Setting HasRun on failure prevents retries, and with Response null later
                    // calls return false.
                    HasRun = true;
                    return (false, String.Empty);
                }
            }
        }
    }
}
