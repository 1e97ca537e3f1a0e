/*
 * Starts and stops the child process on the other end of an IpcServer, with standard input and
 * output redirected so the server can write commands and read replies. Subclasses supply the
 * executable and its arguments. Launch builds and starts the process, runs the server's
 * ListenForResponses on a new thread, and blocks until that thread sets the given event or
 * ClientLaunchTimeoutMs passes, recording the outcome in the server's State. Stop kills the
 * process and aborts the listener thread, and Dispose releases the Process object. Launch must
 * come first, because the other members use the process and thread it creates.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Threading;
using Diag.Collect.Ipc.Server;
using Diag.Lib;

namespace Diag.Collect.Ipc.ClientProcess
{
    internal abstract class IpcClientProcess
    {
        /// <summary>
        /// Both streams are usable only after Launch has created and started the process. IpcServer
        /// writes packets to the input, and its listener thread reads replies from the output.
        /// </summary>
        internal StreamWriter StandardInput => _IpcClientProcess.StandardInput;

        internal StreamReader StandardOutput => _IpcClientProcess.StandardOutput;

        #region Fields

        private Process _IpcClientProcess;

        /// <summary>
        /// Runs ipcServer.ListenForResponses. Stop aborts it if it is still alive.
        /// </summary>
        private Thread _serverThead;

        #endregion

        #region Client Arguments + Virtual Members

        protected abstract string ClientFileName { get; }

        protected abstract string ClientArguments { get; }

        /// <summary>
        /// Defaults to 30 seconds.
        /// </summary>
        protected virtual int ClientLaunchTimeoutMs => 30000;

        #endregion


        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        internal void Launch(IpcServer ipcServer, ManualResetEvent manualResetEvent)
        {
            CreateClientProcess();

            var method = new ObjectName().ToString();
            LogFile.Current.Write($"Starting IpcClient using: FileName: {_IpcClientProcess.StartInfo.FileName}, Arguments: {_IpcClientProcess.StartInfo.Arguments}");
            try
            {
                if (_IpcClientProcess.Start())
                {
                    // The listener must be running before the wait, because it reads the client's
                    // first packet and sets the event. IpcServer.Start passes its own started
                    // event here, which ListenForResponses sets.
                    _serverThead = new Thread(ipcServer.ListenForResponses);
                    _serverThead.Start();
                    if (manualResetEvent.WaitOne(ClientLaunchTimeoutMs))
                    {
                        ipcServer.State = IpcServer.IpcState.Running;
                        LogFile.Current.Write("IpcClient is running");
                        return;
                    }
                    LogFile.Current.Write("State = IpcServer.IpcState.Failed");
                    ipcServer.State = IpcServer.IpcState.Failed;
                    // Each close sits in its own try, so a failure closing output still lets input
                    // be closed.
                    try
                    {
                        _IpcClientProcess.StandardOutput.Close();
                    }
                    catch (Exception ex)
                    {
                        LogFile.Current.Write(ex);
                    }
                    try
                    {
                        _IpcClientProcess.StandardInput.Close();
                    }
                    catch (Exception ex)
                    {
                        LogFile.Current.Write(ex);
                    }
                    LogFile.Current.Write("IpcClient launch failed");
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry(new ObjectName().FullName, string.Empty);
            }
            // Reached after a timed-out wait, a false return from Start, or any exception. A
            // successful launch has already returned above.
            ipcServer.State = IpcServer.IpcState.Failed;
        }

        internal void Stop()
        {
            try
            {
                // HasExited throws if the process never started. That, like a failed Kill, is only
                // logged, so the thread can still be stopped below.
                if (!_IpcClientProcess.HasExited)
                {
                    LogFile.Current.Write($"Killing process id: {_IpcClientProcess.Id}");
                    _IpcClientProcess.Kill();
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
            try
            {
                if (_serverThead.IsAlive)
                {
                    LogFile.Current.Write($"Killing process id: {_IpcClientProcess.Id}");
                    _serverThead.Abort();
                }
            }
            catch (ThreadAbortException)
            {
                // ignored
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        /// <summary>
        /// Only configures the process; Launch starts it. Redirecting the streams requires
        /// UseShellExecute to be false, and the instance is added to IpcProcesses.Current.
        /// </summary>
        private void CreateClientProcess()
        {
            _IpcClientProcess = new Process
            {
                StartInfo =
            {
                FileName = ClientFileName,
                Arguments = ClientArguments,
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            }
            };

            IpcProcesses.Current.Add(this);

            LogFile.Current.Write("Launched: " + ClientFileName);
        }

        internal void Dispose()
        {
            _IpcClientProcess.Dispose();
        }
    }
}
