/*
 * Checks whether a fixed login page is reachable by downloading it and requiring every marker
 * string in a list to appear in the HTML. A positive result is cached in static state for the rest
 * of the process. A negative result is only rechecked once 30 seconds have passed since the last
 * check. IsAccessible guards the shared fields with a lock and calls IsAccessibleCheck, which
 * calls GetPage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Diag.Ui.Lib
{
    class CedServer
    {
        /// <summary>
        /// MinValue makes the first call run the check immediately.
        /// </summary>
        private static DateTime _lastChecked = DateTime.MinValue;
        private static object _lock = new object();
        private static readonly TimeSpan RecheckAfter = TimeSpan.FromSeconds(30);
        private static bool _isAccessible = false;
        private const int ReachabilityTimeoutMs = 5000; // timeout for url availability
        private static List<string> _minetiaList = new List<string>
        {
            "<title>Enterprise Telemetrics 1.0</title>",
            "var salt_and_nonce = retrieveNonce(username.value);",
            "mailto:support.automation@minetia.com"
        };

        internal static bool IsAccessible
        {
            get
            {
                // Unlocked fast path; the flag is tested again under the lock because another
                // thread may have set it meanwhile.
                if (_isAccessible) return true; //once connected it will always be connected

                lock (_lock)
                {
                    if (_isAccessible) return true; //once connected it will always be connected
                    // Example: a failed check finishing at 10:00:00 makes every call until
                    // 10:00:30 return false without network traffic.
                    if (DateTime.UtcNow - _lastChecked < RecheckAfter) return false; //will try again if last check was > RecheckAfter
                    _isAccessible = IsAccessibleCheck(_minetiaList, "https://ced-stg.minetia.net/cedmanager/Login.jsp");
                    // The timestamp is taken after the check, so the 30-second wait counts from
                    // the end of a request that can last several seconds.
                    _lastChecked = DateTime.UtcNow;
                    return _isAccessible;
                }
            }
        }

        private static bool IsAccessibleCheck(List<string> checkList, string url)
        {
            try
            {
                string s = GetPage(url);
                if (s.IsNullOrEmpty())
                    return false;
                // Every marker must be present; one missing string means false. With an empty
                // list, any non-empty page passes.
                foreach (string str in checkList)
                {
                    if (!s.Contains(str))
                        return false;
                }

                return true;
            }
            catch (Exception e)
            {
                LogFile.Current.Write("Exception: " + e.Message);
                return false;
            }
        }

        private static string GetPage(string url)
        {
            try
            {
                // Sets a process-wide ServicePointManager setting, affecting every later
                // HttpWebRequest in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.KeepAlive = false;
                httpWebRequest.ProtocolVersion = HttpVersion.Version10;
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "text/html; charset=utf-8";
                // Timeout bounds GetResponse and ReadWriteTimeout bounds each stream read, both at
                // 5000 ms.
                httpWebRequest.Timeout = ReachabilityTimeoutMs;
                httpWebRequest.ReadWriteTimeout = ReachabilityTimeoutMs;
                Stream responseStream = ((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream();
                if (responseStream == null)
                    return null;
                StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
                char[] chArray = new char[1024];
                StringBuilder stringBuilder = new StringBuilder();
                int charCount;
                // Reads 1024-character chunks until Read returns 0 at end of stream.
                for (charCount = streamReader.Read(chArray, 0, 1024); charCount > 0; charCount = streamReader.Read(chArray, 0, 1024))
                    stringBuilder.Append(chArray, 0, charCount);
                return stringBuilder.ToString();
            }
            catch
            {
                // Any failure, including the WebException that GetResponse throws on a non-success
                // status, yields null, which IsAccessibleCheck treats as unreachable.
                return null;
            }
        }
    }
}
