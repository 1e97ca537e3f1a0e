/*
 * Measures how long a set of servers take to answer an HTTP health request and archives the
 * results as one text report. Create parses a JSON license description and probes every listed IP
 * in parallel through CollectLatency and TestServer, which push results into a shared concurrent
 * queue. CreateLatencyResponse then drains that queue into text, and ArchiveOutput stores it. The
 * queue is the only state the parallel probes share, so the drain must run after CollectLatency
 * returns. Cancellation is rethrown at every level, while other failures are logged and swallowed.
 */
using System;
using System.Text;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Diag.Database;
using Diag.Lib;
using Diag.Script;
using Diag.Collect.Win.Api;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;

using Properties = Diag.Properties;


namespace Diag.Collect.Products.Win.Wss.Cmds
{
    /// <summary>
    /// Detect Nearby Server and report Ping Response Time
    /// </summary>
    class Latency
    {
        /// <summary>
        /// Filled concurrently by TestServer from Parallel.ForEach worker threads. Only successful
        /// probes are added, in completion order, and CreateLatencyResponse empties it.
        /// </summary>
        readonly ConcurrentQueue<ConnectListResponse> _responses = new ConcurrentQueue<ConnectListResponse>();
        LicFiles _licFiles;
        UserData _userData;
        Diag.Script.Message _message;
        string _source;

        public Latency(LicFiles licFiles, UserData userData, Diag.Script.Message message, string source)
        {
            _licFiles = licFiles;
            _userData = userData;
            _message = message;
            _source = source;
        }

        /// <summary>
        /// Returns this in every non-cancel path. If the JSON parses to null or has no
        /// ConnectLists, nothing is probed or archived.
        /// </summary>
        internal Latency Create(string json, IDbQueue dbQueue)
        {
            try
            {
                CrLicData crLic = Diag.Lib.Json.FromJsonString<CrLicData>(json);
                if(crLic == null)
                {
                    return this;
                }
                if (crLic.ConnectLists == null || !crLic.ConnectLists.Any())
                {
                    return this;
                }
                CollectLatency(crLic);
                // Runs only after CollectLatency has returned, so every probe's entry is already
                // queued. If no server answered, an empty report is still archived.
                string content = CreateLatencyResponse();
                ArchiveOutput(content, _userData, dbQueue);

            }
            catch (OperationCanceledException)
            {
                // Cancellation must reach the caller so the enclosing command ends as canceled
                // instead of being logged as an error.
                throw;
            }
            catch (Exception ex)
            {
                ex.LogDatabase(_licFiles, new ObjectName());
            }

            return this;
        }

        /// <summary>
        /// Create the Process Output Archive Entry
        /// </summary>
        void ArchiveOutput(string output, UserData userData, IDbQueue dbQueue)
        {
            // The report is shown under a Latency sub-node of the base view path looked up in the
            // user's maps.
            string viewPath = userData.SdMaps.Find("Wss.View.BaseView") + "\\Latency";
            // Use this to move the created object into the archive with custom settings
            ProcessOutputInfo info = new ProcessOutputInfo
            {
                ArchivePath = $"Documents/{FamilyName.FamilyShortName.Wss}/Latency.txt",
                Encoding = SdArchiveEncoding.AsciiNoBom,
                Format = SdArchiveFormat.Text,
                ViewPath = viewPath,
                NameSpace = _licFiles.CreateUniqueName()
            };
            // Only standard output is set, so the archived text is exactly the report string.
            ProcessOutput po = new ProcessOutput { IsStandardOutputOnly = true };
            po.StandardOutput.Append(output);
            po.Archive(_userData, _licFiles, _message, info, _source);
        }

        void CollectLatency(CrLicData crLic)
        {
            try
            {
                Parallel.ForEach(crLic.ConnectLists, (connectList) =>
                {
                    TestServer(connectList.Ip);
                });
            }
            catch (AggregateException ae) when (ae.InnerExceptions.OfType<OperationCanceledException>().Any())
            {
                // Parallel.ForEach wraps worker exceptions, so the first
                // OperationCanceledException is unwrapped and callers see a plain cancellation.
                // Any other exception is already caught inside TestServer.
                throw ae.InnerExceptions.OfType<OperationCanceledException>().First();
            }
        }

        void TestServer(string ip)
        {
            string url = $"http://{ip}/about/summary/health/status";

            try
            {
                using (SdWebRequest request = SdWebRequest.Create(url))
                {
                    request.Method = "GET";
                    // 30000 ms, so a silent server can hold one Parallel.ForEach worker for up to
                    // 30 s.
                    request.Timeout = 30000;
                    request.IgnoreCertificate = true;
                    _message.CheckCancellation();

                    System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                    // Timing starts before GetResponse and stops after the whole body is read.
                    // ResponseTime, in milliseconds, therefore covers the request, the headers and
                    // the full body download, not just the first byte.
                    stopwatch.Start();
                    double responseTime = 0.0;

                    using (SdWebResponse response = request.GetResponse())
                    {
                        StringBuilder sb = new StringBuilder();
                        // Only these header names are reported, each with whatever
                        // GetResponseHeader returns for it.
                        List<string> headers = new List<string>
                        {
                            "X-UAPublicIP",
                            "X-BlueCoat",
                            "Connection",
                            "Content-Length",
                            "Server",
                        };

                        foreach (string h in headers)
                        {
                            sb.AppendLine($"Response Header Name:{h}, Value :{response.GetResponseHeader(h)}");
                        }

                        using (var stream = new System.IO.StreamReader(response.GetResponseStream()))
                        {
                            sb.AppendLine($"Response Body is: {stream.ReadToEnd()}");
                            stopwatch.Stop();
                            responseTime = stopwatch.Elapsed.TotalMilliseconds;
                            // Only a completed read reaches the queue. A request that throws
                            // leaves no entry, so the report lists answering servers only.
                            _responses.Enqueue(new ConnectListResponse
                            {
                                Response = sb.ToString(),
                                ResponseTime = responseTime,
                                Url = url
                            });
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Web failures are logged as warnings tagged with the IP, and the other servers
                // keep being probed.
                ex.LogDatabase(_licFiles, new ObjectName(), LogType.Warning, $"Ip: {ip}");
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ex.LogDatabase(_licFiles, new ObjectName(), LogType.Exception, $"Ip: {ip}");
            }

        }

        string CreateLatencyResponse()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Loops until TryDequeue fails. No probe is still running at this point, so this
                // empties the queue.
                while(true)
                {
                    if (!_responses.TryDequeue(out ConnectListResponse item))
                        break;

                    // Each server gets a separator line, then its URL, its time and the collected
                    // header and body text.
                    sb.AppendLine("**********************************");
                    sb.AppendLine($"Endpoint Url is: {item.Url}");
                    sb.AppendLine($"Response Time is: {item.ResponseTime}");
                    sb.AppendLine($"Response is: {item.Response}");
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(_licFiles, new ObjectName());
                // On failure the empty string is returned, and Create still archives it.
                return string.Empty;
            }
        }
    }
}
