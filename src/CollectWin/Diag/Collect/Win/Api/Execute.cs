using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Api
{
    /// <summary>
    /// Runs one program as a ProcessInput describes it and gathers what it wrote into a
    /// ProcessOutput. When the input asks for a valid signature the program is started only if
    /// VerifySig finds its Authenticode signature valid. A message, when given, cancels the run;
    /// TimeoutSecs above zero stops it after that long.
    /// </summary>
    public sealed class Execute : IDisposable
    {
        private readonly ProcessInput _input;
        private Process _process;

        public Execute(ProcessInput processInput)
        {
            _input = processInput ?? throw new ArgumentNullException(nameof(processInput));
        }

        public ProcessOutput Run() => Run(null);

        /// <summary>
        /// Runs the program to its end. Failures to start are kept in ProcessOutput.Exception;
        /// cancellation through the message kills the program and throws.
        /// </summary>
        public ProcessOutput Run(Message message)
        {
            var output = new ProcessOutput();
            output.IsExeExists = File.Exists(_input.Executable);
            output.TimerStart();
            try
            {
                if (_input.IsValidCertRequired && VerifySig.CheckFile(_input.Executable) != SigStatusType.Valid)
                    throw new SecurityException($"The signature of {_input.Executable} is not valid");

                var psi = _input.ProcessStartInfo;
                _process = new Process { StartInfo = psi };

                if (psi.RedirectStandardOutput)
                {
                    _process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.StandardOutput.AppendLine(e.Data); };
                    _process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.ErrorOutput.AppendLine(e.Data); };
                }

                _process.Start();

                if (psi.RedirectStandardOutput)
                {
                    _process.BeginOutputReadLine();
                    _process.BeginErrorReadLine();
                }

                if (psi.RedirectStandardInput)
                {
                    if (!string.IsNullOrEmpty(_input.InputContents))
                        _process.StandardInput.Write(_input.InputContents);
                    _process.StandardInput.Close();
                }

                var deadline = _input.TimeoutSecs > 0 ? DateTime.UtcNow.AddSeconds(_input.TimeoutSecs) : DateTime.MaxValue;
                while (!_process.WaitForExit(250))
                {
                    if (message != null)
                    {
                        try
                        {
                            message.CheckCancellation();
                        }
                        catch (OperationCanceledException)
                        {
                            Kill();
                            throw;
                        }
                    }

                    if (DateTime.UtcNow > deadline)
                    {
                        output.IsTimedOut = true;
                        Kill();
                        break;
                    }
                }

                if (!output.IsTimedOut)
                {
                    // The parameterless wait lets the asynchronous readers finish the streams.
                    _process.WaitForExit();
                    output.ExitCode = _process.ExitCode;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                output.Exception = e;
                output.ExitCode = -1;
            }
            finally
            {
                output.TimerStop(_input);
            }

            return output;
        }

        /// <summary>
        /// Runs the program; true when it ran to its end with exit code 0. A failure to start, a
        /// timeout or a cancellation gives false.
        /// </summary>
        public bool TryRun(Message message, out ProcessOutput processOutput)
        {
            try
            {
                processOutput = Run(message);
            }
            catch (OperationCanceledException)
            {
                processOutput = null;
                return false;
            }

            return processOutput.Exception == null && !processOutput.IsTimedOut && processOutput.ExitCode == 0;
        }

        private void Kill()
        {
            try
            {
                if (_process != null && !_process.HasExited)
                    _process.Kill(true);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
            }
        }

        public void Dispose()
        {
            _process?.Dispose();
            _process = null;
        }
    }
}
