using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Diag.Lib;

namespace Diag.Telemetry
{
    /// <summary>
    /// Static state here (threads, failed pings, error counts, debug flag) is shared by every
    /// instance; instance fields hold one report's required and extended parameters.
    /// </summary>
    public class EnttTelemetry
    {
        static List<Thread> _threads = new List<Thread>();

        public static bool HasFailedPings
        {
            get
            {
                lock (FailedPings)
                {
                    return FailedPings.Count > 0;
                }
            }
        }
        /// <summary>
        /// Reads FailedPings without taking its lock, unlike HasFailedPings.
        /// </summary>
        public static string FailedPingModules
        {
            get
            {
                StringBuilder string_builder = new StringBuilder();
                foreach (TelemetryParams ping_info in FailedPings)
                {
                    string_builder.AppendDelimited(ping_info.module, ",");
                }
                return string_builder.ToString();
            }
        }

        /// <summary>
        /// Wait for all started threads to finish, up to the timeout
        /// </summary>
        /// <param name="timeout">Amount of time to wait for threads to complete</param>
        /// <returns>True if all threads finished in time. False if there are still threads running</returns>
        public static Boolean IsAllSent(TimeSpan timeout)
        {
            // One clock covers all joins, so the total wait is bounded by timeout rather than
            // timeout per thread.
            Stopwatch timeoutClock = Stopwatch.StartNew();

            // Threads are never removed from _threads, so finished ones are revisited each call
            // and skipped by IsAlive.
            List<Thread> threads;
            lock (_threads)
            {
                threads = new List<Thread>(_threads);
            }
            foreach (var thread in threads)
            {
                if (thread.IsAlive)
                {
                    // Recalculate how much time should be allowed based on how long
                    // any previous threads took to complete.
                    TimeSpan timeRemaining = timeout - timeoutClock.Elapsed;

                    // If time's up, return false, don't wait for any more threads to complete
                    if (timeRemaining < TimeSpan.Zero)
                    {
                        // Returns on the first thread still running out of time; later threads are
                        // not checked.
                        return false;
                    }

                    // If this thread doesn't finish before the timeout, return false, don't wait for any more threads to complete
                    if (!thread.Join(timeRemaining))
                    {
                        return false;
                    }
                }
            }

            // All threads completed successfully without timing out
            return true;
        }

        /// <summary>
        /// Wait up to 30 seconds for all telemetry to be sent
        /// Log if any pings were recorded as failed
        /// </summary>
        public static void SendAllTelemetry()
        {
            // Waits first so failures recorded by threads finishing within the 30 seconds are
            // included in the log line.
            bool isAllSent = IsAllSent(TimeSpan.FromSeconds(30));
            bool hasFailedPings = HasFailedPings;
            var failedModules = hasFailedPings ? FailedPingModules : string.Empty;

            LogFile.Current.Write($"DalreLin Info for Telemetry isAllSent: {isAllSent}, hasFailedPings: {hasFailedPings}, failedModules: {failedModules}");
            LogFile.Current.Flush();
        }

        public static bool ProxyRequiresAuthentication
        {
            get { return _ProxyRequiresAuthentication; }
        }
        /// <summary>
        /// A success (200, 301 or 302) triggers a resend of everything queued; any other status,
        /// including 0 for an exception, queues this ping with its attempt count.
        /// </summary>
        private static void OnPingAttempt(string module, string parameters, bool use_https, HttpStatusCode response, int attempt)
        {
            // Reflects only the most recent attempt, so a later success clears it.
            _ProxyRequiresAuthentication = response == HttpStatusCode.ProxyAuthenticationRequired;

            if ((response == HttpStatusCode.OK) || (response == HttpStatusCode.MovedPermanently) || (response == HttpStatusCode.Redirect))
            {
                PostQueuedPings();
            }
            else
            {
                lock (FailedPings)
                {
                    FailedPings.Add(new TelemetryParams(module, parameters, use_https, attempt));
                }
            }
        }

        /// <summary>
        /// Starts a new thread for each Ping that failed earlier
        /// </summary>
        private static void PostQueuedPings()
        {
            List<TelemetryParams> ping_info_list;
            // Copy and clear under the lock so pings failing during the resend are queued afresh
            // instead of being lost or resent twice.
            lock (FailedPings)
            {
                ping_info_list = new List<TelemetryParams>(FailedPings);
                FailedPings.Clear();
            }

            foreach (TelemetryParams ping_info in ping_info_list)
            {
                // Pings with 3 or more attempts are dropped here: they were removed from the queue
                // above and are not re-added.
                if (ping_info.attempts < 3)
                {
                    var t = new Thread(new EnttTelemetryThread(ping_info.module, ping_info.parameters, ping_info.use_https, ping_info.attempts).Run);
                    // _threads is a plain List changed here from worker threads, so it is locked.
                    lock (_threads)
                    {
                        _threads.Add(t);
                    }
                    t.Start();
                }
            }
        }

        /// <summary>
        /// Specific info that must be sent to the CED
        /// </summary>
        private string product;
        private string version;
        private string error;
        private string module;
        private string build;
        private string language;

        /// <summary>
        /// Additional, arbitrary telemetry that can be sent
        /// </summary>
        private List<EnttParameter> ext_params = new List<EnttParameter>();

        /// <summary>
        /// Required param
        /// </summary>
        /// <param name="product">The "source" Product</param>
        /// <param name="version">The version of the product</param>
        /// <param name="error">The exception or error component</param>
        /// <param name="module">The affected class/component within the product </param>
        /// <param name="build">build info</param>
        /// <param name="language">Language</param>
        public EnttTelemetry(string product, string version, string error, string module = null, string build = null, string language = null)
        {
            this.product = product;
            this.version = version;
            this.error = error;
            this.module = module;
            this.build = build;
            this.language = language;
        }

        /// <summary>
        /// Add additional, arbitrary parameters
        /// </summary>
        /// <param name="parameter_name">The name of the parameter</param>
        /// <param name="parameter_value">The value of the parameter</param>
        /// <param name="replace_first_occurrence">Should we replace any prior occurrences of this parameter name, or just add it again (allowing duplicates)</param>
        /// <returns>true if successfully added, false if error</returns>
        public Boolean addExtendedParameter(String parameter_name, String parameter_value = null, Boolean replace_first_occurrence = true)
        {
            // Names that getPostData writes itself, plus "debug" and "ping", are refused so an
            // extended parameter cannot duplicate or override them.
            if (parameter_name == null || parameter_name.Equals("product") || parameter_name.Equals("version") || parameter_name.Equals("error") || parameter_name.Equals("module") || parameter_name.Equals("build") || parameter_name.Equals("language") || parameter_name.Equals("debug") || parameter_name.Equals("ping"))
            {
                return false;
            }

            // Replaces only the first match; with false, the same name can appear several times in
            // the post data.
            if (replace_first_occurrence)
            {
                foreach (EnttParameter parameter in ext_params)
                {
                    if (parameter.name.Equals(parameter_name))
                    {
                        parameter.value = parameter_value;
                        return true;
                    }
                }
            }

            ext_params.Add(new EnttParameter(parameter_name, parameter_value));

            return true;
        }

        /// <summary>
        /// Returns the CED URL for a ping
        /// </summary>
        /// <param name="use_https">Boolean indicating whether HTTPS should be used</param>
        /// <returns></returns>
        public String getCEDURL(Boolean use_https = false)
        {
            // The parameters also go into the query string, so this URL carries the full report.
            return String.Concat("http" + (use_https ? "s" : "") + "://", getServerName(false), getURLPath());
        }

        /// <summary>
        /// Returns the Telemetry URL for a ping
        /// </summary>
        /// <param name="use_https">Boolean indicating whether HTTPS should be used</param>
        /// <returns></returns>
        public String getTelemetryURL(Boolean use_https = false) => getCEDURL(use_https) + PingParameter;

        /// <summary>
        /// Send the telemetry, and pass back the KnowledgeURL IF one is available
        /// </summary>
        /// <param name="redirect_url">The redirect URL, if any</param>
        /// <param name="use_https">Boolean indicating whether HTTPS should be used</param>
        /// <param name="timeout_ms">The request timeout in ms</param>
        /// <returns>true is successfully sent and if the redirect URL is available. Use getCEDURL if you want the CED URL</returns>
        public Boolean getKnowledgeURL(out String redirect_url, Boolean use_https = false, int timeout_ms = 10000)
        {
            // The knowledge URL is always requested from the production server; the shared flag is
            // restored afterwards, but other threads may see the change meanwhile.
            var old_use_debug_server = use_debug_server;
            use_debug_server = false;
            // Sent without PingParameter, so the service may answer with a Location header that
            // becomes redirect_url.
            var success = IsSuccess(sendCEDRequest(getPostData(), out redirect_url, out string _, use_https, timeout_ms));
            use_debug_server = old_use_debug_server;

            return success;
        }

        /// <summary>
        /// Returns the count of send tweaks that failed
        /// </summary>
        /// <returns>The number of times that sending a telemetry result failed</returns>
        public int GetPingErrors()
        {
            lock (PingErrorsLock)
            {
                return PingErrors;
            }
        }

        /// <summary>
        /// Returns a string that indicates which errors occurred and how often
        /// </summary>
        /// <returns></returns>
        public String GetPingErrorString()
        {
            StringBuilder error_string = new StringBuilder();

            lock (ErrorCounts)
            {
                foreach (KeyValuePair<String, int> item in ErrorCounts)
                {
                    if (error_string.Length > 0)
                        error_string.Append(", ");
                    error_string.Append((item.Value.ToString() + "x " + item.Key));
                }
            }

            return error_string.ToString();
        }

        /// <summary>
        /// Increments an error count for a particular error type
        /// </summary>
        /// <param name="error"></param>
        private static void LogPingError(string error)
        {
            // Keys are error descriptions; the first occurrence stores 1, and GetPingErrorString
            // prints it as "1x key".
            lock (ErrorCounts)
            {
                int count;
                if (!ErrorCounts.TryGetValue(error, out count))
                    count = 0;
                ErrorCounts[error] = count + 1;
            }
        }

        /// <summary>
        /// Post the telemetry to the CED API
        /// </summary>
        /// <param name="use_https">Boolean indicating whether HTTPS should be used</param>
        /// <param name="timeout_ms">The request timeout in ms</param>
        /// <returns>true is successfully sent, false if failed</returns>
        public Boolean sendTelemetry(Boolean use_https = false, int timeout_ms = 10000)
        {
            // Sent synchronously, but the result still goes through OnPingAttempt so a failure is
            // queued and a success flushes the queue.
            var post_data = getPostData() + PingParameter;
            var http_response_code = sendCEDRequest(post_data, out string _, out string _, use_https, timeout_ms);
            OnPingAttempt(module, post_data, use_https, http_response_code, 0);
            return IsSuccess(http_response_code);
        }

        public string GetResponseTimestampUTC()
        {
            var post_data = getPostData() + PingParameter;
            var old_use_debug_server = use_debug_server;
            use_debug_server = false;
            // Always plain HTTP with a 10 second timeout; the Date header of the response is
            // returned, or "" on failure.
            var http_response_code = sendCEDRequest(post_data, out string _, out string response_timestamp, false, 10000);
            use_debug_server = old_use_debug_server;
            OnPingAttempt(module, post_data, false, http_response_code, 0);
            return response_timestamp;
        }

        private bool IsSuccess(HttpStatusCode response_code)
        {
            // Moved and Found are the same codes as MovedPermanently and Redirect, so success here
            // matches the resend rule in OnPingAttempt; Accepted is not treated as success.
            return response_code == HttpStatusCode.Moved || response_code == HttpStatusCode.Found || response_code == HttpStatusCode.OK;
        }

        /// <summary>
        /// Post the telemetry to the CED API with a new thread. The user can optionally block waiting for the thread to complete, for up to blockFor milliseconds
        /// </summary>
        /// <param name="use_https">Boolean indicating whether HTTPS should be used</param>
        /// <param name="blockFor">Optional param. The maximum number of milliseconds to block waiting for the thread to unblock.</param>
        public void postTelemetry(Boolean use_https = false, int blockFor = 0)
        {
            // Runs asynchronously; blockFor of 0 means do not wait at all, otherwise Join waits up
            // to that many milliseconds and the send continues if it is not done.
            Thread ping_thread = new Thread(new EnttTelemetryThread(module, getPostData() + PingParameter, use_https).Run);
            lock (_threads)
            {
                _threads.Add(ping_thread);
            }
            ping_thread.Start();
            if (blockFor == 0)
                return;
            ping_thread.Join(blockFor);
        }

        /// <summary>
        /// Private function to get the path for GET and POST requests to /entt
        /// </summary>
        /// <returns>A likely correct path for requests to /entt</returns>
        private String getURLPath() => "/entt?" + getPostData();

        /// <summary>
        /// Builds the url encoded data from the required and the extended parameters
        /// </summary>
        /// <returns>The encoded parameters</returns>
        private String getPostData()
        {
            StringBuilder post_data = new StringBuilder();
            // EncodeParameter output begins with a separator; Substring(1) drops it from the first
            // pair so the string does not start with one.
            post_data.Append(SdUrl.EncodeParameter("product", product).Substring(1));
            post_data.Append(SdUrl.EncodeParameter("version", version));
            post_data.Append(SdUrl.EncodeParameter("error", error));
            // Optional fields are left out when null or empty; product, version and error are
            // always written.
            if (!string.IsNullOrEmpty(language))
            {
                post_data.Append(SdUrl.EncodeParameter("language", language));
            }
            if (!string.IsNullOrEmpty(module))
            {
                post_data.Append(SdUrl.EncodeParameter("module", module));
            }
            if (!string.IsNullOrEmpty(build))
            {
                post_data.Append(SdUrl.EncodeParameter("build", build));
            }
            foreach (EnttParameter parameter in ext_params)
            {
                post_data.Append(SdUrl.EncodeParameter(parameter.name, parameter.value));
            }
            return post_data.ToString();
        }

        /// <summary>
        /// Internal param/value association
        /// </summary>
        private class EnttParameter
        {
            public String name;
            public String value;

            /// <summary>
            /// Create a param/value association
            /// </summary>
            /// <param name="name">parameter name</param>
            /// <param name="value">optional value for parameter name</param>
            public EnttParameter(String name, String value)
            {
                this.name = name;
                this.value = value;
            }
        }

        /// <summary>
        /// Used to send the actual data to the CED
        /// </summary>
        private class EnttTelemetryThread
        {
            static object send_mutex = new object();

            Boolean use_https;
            String module;
            String post_data;
            int attempts;

            /// <summary>
            /// Used to actually send the data to the CED on a separate thread
            /// </summary>
            /// <param name="parameters">The parameters/POST data to send to the CED</param>
            /// <param name="use_https">Should we use HTTPS in addition to HTTP, or just HTTP</param>
            public EnttTelemetryThread(string module, string parameters, Boolean use_https, int prior_attempts = 0)
            {
                this.module = module;
                this.post_data = parameters;
                this.use_https = use_https;
                this.attempts = prior_attempts;
            }

            /// <summary>
            /// The thread function to actually send the telemetry
            /// </summary>
            public void Run()
            {
                // Status stays 0 if sendCEDRequest throws, which OnPingAttempt treats as a
                // failure.
                HttpStatusCode status = 0;
                try
                {
                    // Only one telemetry send runs at a time across all threads.
                    lock (send_mutex)
                    {
                        status = sendCEDRequest(post_data, out string _, out string _, use_https, 10000);
                    }
                }
                catch { }
                OnPingAttempt(module, post_data, use_https, status, attempts + 1);
            }
        }

        private struct TelemetryParams
        {
            public string module;
            public string parameters;
            public bool use_https;
            public int attempts;

            public TelemetryParams(string m, string p, bool u, int a)
            {
                this.module = m;
                this.parameters = p;
                this.use_https = u;
                this.attempts = a;
            }
        }

        /// <summary>
        /// Appended to the post data to mark a report as a ping, as opposed to a knowledge URL
        /// request.
        /// </summary>
        internal const String PingParameter = "&ping";

        /// <summary>
        /// Gets/sets the ProxyCredentials used by this web request.
        /// </summary>
        public static NetworkCredential ProxyCredentials { private get; set; } = null;

        /// <summary>
        /// Get the server name, if useDebugServer is false this will be the prod CED
        /// </summary>
        /// <param name="useDebugServer">It should always be false, except for unit tests</param>
        /// <returns></returns>
        private static String getServerName(Boolean useDebugServer)
        {
            if (useDebugServer)
            {
                return "staging.pings.example";
            }
            else
            {
                return "pings.example";
            }
        }

        /// <summary>
        /// Posts the data, includes a "ping" flag so the API knows not to respond
        /// </summary>
        /// <param name="parameters">Data to post, presumably CED data</param>
        /// <param name="use_https">Boolean indicating whether HTTPS should be used</param>
        /// <returns>The HTTP response code</returns>
        private static HttpStatusCode sendCEDRequest(String parameters, out String redirect_url, out string response_timestamp, Boolean use_https, int timeout_ms, int attempt = 0)
        {
            // Stop after 3 tries; the recursion below only recurses on keep-alive failures, each
            // raising attempt by one.
            if (attempt == 3)
            {
                redirect_url = "";
                response_timestamp = "";
                return 0;
            }

            // Encoded as ASCII while ContentLength uses the character count; the two match only
            // when parameters holds ASCII text, which URL encoding normally produces.
            byte[] bytes = Encoding.ASCII.GetBytes(parameters);

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http" + (use_https ? "s" : "") + "://" + getServerName(use_debug_server) + "/entt");
                request.Timeout = timeout_ms;
                request.Method = WebRequestMethods.Http.Post;
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = parameters.Length;
                // Each request uses a new connection, since KeepAliveFailure is retried below.
                request.KeepAlive = false;
                request.ServicePoint.Expect100Continue = false;
                // Redirects are not followed, so 301/302 come back as status codes and their
                // Location header is readable.
                request.AllowAutoRedirect = false;
                request.AllowWriteStreamBuffering = true;
                request.UserAgent = "Alvovio Support Tool";

                // The default proxy is used with credentials only when credentials were set;
                // otherwise the request keeps its own proxy setting.
                if (ProxyCredentials != null)
                {
                    request.Proxy = WebRequest.DefaultWebProxy;
                    request.Proxy.Credentials = ProxyCredentials;
                }

                using (Stream request_stream = request.GetRequestStream())
                {
                    request_stream.Write(bytes, 0, bytes.Length);
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader response_reader = new StreamReader(response.GetResponseStream()))
                    {
                        string result = response_reader.ReadToEnd();
                        response_timestamp = response.GetResponseHeader("Date");
                        redirect_url = response.GetResponseHeader("Location");

                        // 202 and 200 are not counted as errors; anything else is counted and
                        // logged by status name but still returned.
                        if (response.StatusCode != HttpStatusCode.Accepted && response.StatusCode != HttpStatusCode.OK)
                        {
                            lock (PingErrorsLock)
                            {
                                PingErrors++;
                            }
                            var status = response.StatusCode;
                            LogPingError(status.ToString());
                        }
                        return response.StatusCode;
                    }
                }
            }
            catch (WebException web_exception)
            {
                if (web_exception.Status == WebExceptionStatus.KeepAliveFailure)
                {
                    return sendCEDRequest(parameters, out redirect_url, out response_timestamp, use_https, timeout_ms, attempt + 1);
                }
                else
                {
                    // Timeouts are not counted or logged as errors, but still return 0 and so
                    // still queue a retry.
                    if (web_exception.Status != WebExceptionStatus.Timeout)
                    {
                        lock (PingErrorsLock)
                        {
                            PingErrors++;
                        }
                        if (web_exception.Response == null)
                        {
                            LogPingError($"WebException Status={web_exception.Status.ToString()} {web_exception.Message}");
                        }
                        else
                        {
                            LogPingError($"WebException Status={web_exception.Status.ToString()} Response={((HttpWebResponse)web_exception.Response).StatusCode.ToString()} {web_exception.Message}");
                        }
                    }
                    redirect_url = "";
                    response_timestamp = "";
                    HttpWebResponse r = (HttpWebResponse)web_exception.Response;
                    // Returns the HTTP status carried by the exception when there is a response,
                    // otherwise 0.
                    return (HttpStatusCode)(r == null ? 0 : r.StatusCode);
                }
            }
            catch (Exception other)
            {
                // Any other exception is logged and falls through to return 0.
                LogFile.Current.Write($"Exception: {other}");
                LogPingError($"{other.Message}: {other.GetType().Name}");
            }
            redirect_url = "";
            response_timestamp = "";
            return 0;
        }

        /// <summary>
        /// Pings that failed and are waiting to be sent again
        /// </summary>
        private static List<TelemetryParams> FailedPings = new List<TelemetryParams>();

        private static bool _ProxyRequiresAuthentication = false;

        /// <summary>
        /// Return the number of pings that failed
        /// </summary>
        private static int PingErrors = 0;

        /// <summary>
        /// Lock for posting PingErrors
        /// </summary>
        private static readonly object PingErrorsLock = new object();

        /// <summary>
        /// Storage for error types and how often they've occurred
        /// </summary>
        private static readonly Dictionary<string, int> ErrorCounts = new Dictionary<string, int>();

        /// <summary>
        /// static gemetry server that is used. Default is Production!
        /// </summary>
        public static Boolean use_debug_server = false;
    }
}
