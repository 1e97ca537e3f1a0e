/*
 * Sends one request to the broker for each call and hands back its typed answer, for a viewer
 * started as the inner process. Each public method builds a request named by a BrokerOps value and
 * passes it to Send. Send takes the pipe name from the command line, writes the request as JSON
 * framed by BrokerFraming, and reads one framed reply into the expected response type. No state is
 * kept between calls.
 */
using System;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using Diag.CmdLineCommands;

namespace Diag.Sandbox
{
    /// <summary>
    /// Client side of the broker, used by the viewer when it runs as the sandboxed inner process
    /// (started with sd-inner and sd-broker-pipe). Each call opens the pipe, sends one request and
    /// reads one response; null when the broker cannot be reached or answers nothing usable.
    /// </summary>
    public static class SandboxServices
    {
        /// <summary>
        /// Limits only the wait for the broker to accept the connection; a timeout throws inside
        /// Send and becomes null. Reading the answer has no limit.
        /// </summary>
        private const int ConnectTimeoutMs = 10000;

        /// <summary>
        /// True when this process is the sandboxed inner process with a broker pipe to talk to.
        /// </summary>
        public static bool IsSandboxed
        {
            get
            {
                var cmdLine = Properties.Current.CmdLine;
                // With no parsed command line the process is never treated as sandboxed.
                if (cmdLine == null)
                    return false;
                var inner = cmdLine.FindCommand(CmdLineShared.SdInner);
                // The inner switch alone is not enough: without a non-empty pipe name Send could
                // not connect, so this gives false.
                return inner != null && inner.IsPresent && !string.IsNullOrEmpty(PipeName);
            }
        }

        private static string PipeName => StrArg(CmdLineShared.SdBrokerPipe);

        private static string StrArg(string name)
        {
            var arg = Properties.Current.CmdLine?.FindCommand<CmdLineStrArg>(name);
            // An argument that is absent and one defined but not given both come back as null.
            return arg is { IsPresent: true } ? arg.CmdLineValue : null;
        }

        /// <summary>
        /// Lets the outer (broker) process bring its dialog windows to the foreground.
        /// </summary>
        public static void AllowOuterForeground()
        {
            // A missing or non-numeric outer pid skips the call without logging.
            if (uint.TryParse(StrArg(CmdLineShared.SdOuterPid), out var outerPid))
            {
                try
                {
                    // The result of the call is ignored; only an exception is logged, and it is
                    // not rethrown.
                    AllowSetForegroundWindow(outerPid);
                }
                catch (Exception ex)
                {
                    LogFile.Current.Write(ex, "AllowSetForegroundWindow failed");
                }
            }
        }

        public static bool OpenUrl(string url)
        {
            var r = Send<BrokerResponse>(new OpenUrlRequest { Op = BrokerOps.OpenUrl, Url = url });
            // An unreachable broker (null) and a refusal (Ok false) both give false.
            return r != null && r.Ok;
        }

        public static CheckUpdateResponse CheckUpdate()
        {
            // Checking for an update takes no arguments, so the base request type is sent.
            return Send<CheckUpdateResponse>(new BrokerRequest { Op = BrokerOps.CheckUpdate });
        }

        public static BrokerResponse ApplyUpdate(string version)
        {
            return Send<BrokerResponse>(new ApplyUpdateRequest { Op = BrokerOps.ApplyUpdate, Version = version });
        }

        public static PickPathResponse PickOpenFile(string title, string filter, string initialDirectory, long ownerHwnd)
        {
            return Send<PickPathResponse>(new PickOpenFileRequest
            {
                Op = BrokerOps.PickOpenFile,
                Title = title,
                Filter = filter,
                InitialDirectory = initialDirectory,
                OwnerHwnd = ownerHwnd
            });
        }

        public static PickPathResponse PickSaveFile(string title, string filter, string defaultExt,
            string suggestedFileName, string initialDirectory, long ownerHwnd)
        {
            return Send<PickPathResponse>(new PickSaveFileRequest
            {
                Op = BrokerOps.PickSaveFile,
                Title = title,
                Filter = filter,
                DefaultExt = defaultExt,
                SuggestedFileName = suggestedFileName,
                InitialDirectory = initialDirectory,
                OwnerHwnd = ownerHwnd
            });
        }

        public static PickPathResponse PickFolder(string description, string initialDirectory, long ownerHwnd)
        {
            return Send<PickPathResponse>(new PickFolderRequest
            {
                Op = BrokerOps.PickFolder,
                Description = description,
                InitialDirectory = initialDirectory,
                OwnerHwnd = ownerHwnd
            });
        }

        public static DecryptResponse DecryptInternal(string urlParameters)
        {
            return Send<DecryptResponse>(new DecryptRequest { Op = BrokerOps.DecryptInternal, UrlParameters = urlParameters });
        }

        public static DecryptResponse DecryptExternal(string urlParameters, long ownerHwnd)
        {
            return Send<DecryptResponse>(new DecryptRequest
            {
                Op = BrokerOps.DecryptExternal,
                UrlParameters = urlParameters,
                OwnerHwnd = ownerHwnd
            });
        }

        /// <summary>
        /// One round trip; waits for the answer as long as the broker takes (its dialogs wait for
        /// the user). Failures are logged and give null.
        /// </summary>
        private static T Send<T>(BrokerRequest request) where T : BrokerResponse
        {
            var pipeName = PipeName;
            if (string.IsNullOrEmpty(pipeName))
                return null;

            // A fresh id for every call replaces any id the caller set; format N gives 32 hex
            // digits without hyphens.
            request.RequestId = Guid.NewGuid().ToString("N");
            try
            {
                using var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
                pipe.Connect(ConnectTimeoutMs);
                BrokerFraming.WriteMessage(pipe, BrokerJson.Serialize(request));
                // Null when the broker closes the pipe before answering; Deserialize then turns
                // null or malformed JSON into null.
                var json = BrokerFraming.ReadMessage(pipe);
                // A reply of another response type still deserializes: unknown members are skipped
                // and missing ones keep their defaults.
                var response = BrokerJson.Deserialize<T>(json);
                if (response == null)
                {
                    LogFile.Current.Write($"Sandbox broker gave no answer to '{request.Op}'.");
                    return null;
                }

                // A reply without a RequestId is accepted; only a different, non-null id is
                // refused.
                if (response.RequestId != null && response.RequestId != request.RequestId)
                {
                    LogFile.Current.Write($"Sandbox broker answered '{request.Op}' with another request id.");
                    return null;
                }

                return response;
            }
            catch (Exception ex)
            {
                // This covers the connect timeout, pipe errors and InvalidDataException from the
                // framing, so callers need only test for null.
                LogFile.Current.Write(ex, $"Sandbox broker call '{request.Op}' failed");
                return null;
            }
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool AllowSetForegroundWindow(uint dwProcessId);
    }
}
