/*
 * Starts an external program with no shell or window, collects its standard output and error lines
 * through asynchronous read events, and waits for it to exit. An optional timeout bounds the wait,
 * and the process is killed if it runs past it. The captured text, exit code, timeout flag and
 * elapsed time are returned together in a CommandResult.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Diag.Collect.Win.Api
{
    /// <summary>
    /// Runs commands from the console.
    /// </summary>
	public static class CommandRunner
	{
		/// <summary>Run the command</summary>
		/// <param name="command">What do you want to run.</param>
		/// <param name="arguments">Any arguments to shove in.</param>
		/// <param name="timeoutMilliseconds">Coudl be null.</param>
		/// <returns>A result, it was the <see cref="Process.ExitCode"/> value</returns>
		/// <exception cref="T:System.ArgumentException">thrown when the command is null or whitespace.</exception>
		public static CommandResult RunCommand(string command, string arguments = "", int? timeoutMilliseconds = default(int?)){
			if (string.IsNullOrWhiteSpace(command)) throw new ArgumentException("Command cannot be null or empty.", "command");
			Stopwatch sw = Stopwatch.StartNew();
			using (Process process = new Process{
				StartInfo = new ProcessStartInfo {
					FileName = command, 
					Arguments = arguments,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					UseShellExecute = false,
					CreateNoWindow = true
				}
			}) {
				StringBuilder outputBuilder = new StringBuilder();
				StringBuilder errorBuilder = new StringBuilder();
				// Both streams are drained through events so that a full pipe cannot stall the
				// child; a null Data marks the end of a stream and is skipped.
				process.OutputDataReceived += (sender, args) => { if (args.Data != null) outputBuilder.AppendLine(args.Data); };
				process.ErrorDataReceived += (sender, args) => { if (args.Data != null) errorBuilder.AppendLine(args.Data); };
				process.Start();
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
				bool timedOut = false;
				if (timeoutMilliseconds.HasValue){
					// On timeout the process is killed and the result reports ExitCode -1 and
					// TimedOut true; a failed kill is only logged. On a timely exit, the
					// parameterless WaitForExit that follows lets the asynchronous readers finish
					// before the buffers are read.
					if (!process.WaitForExit(timeoutMilliseconds.Value)){
						int pid = process.Id;
						LogFile.Current.Write(string.Format("{0} with PID: {1} still running after {2} ms. Killing it.", process.ProcessName, pid, timeoutMilliseconds.Value));
						timedOut = true;
						try
						{
							process.Kill();
							LogFile.Current.Write(string.Format("{0} (pid: {1})  killed successfully.", process.ProcessName, pid));
						}
						catch (Exception ex)
						{
							LogFile.Current.Write(string.Format("Exception while killing {0} with PID: {1}. {2}\n{3}", process.ProcessName, pid, ex.Message, ex.StackTrace));
						}
					} else process.WaitForExit();
				} else process.WaitForExit();
				sw.Stop();
				string stdOut = outputBuilder.ToString();
				string err = errorBuilder.ToString();
				// Both texts are trimmed, so a command that prints only blank lines yields empty
				// strings. Example: a run exceeding a 5000 ms timeout returns ExitCode -1, and
				// IsSuccess is false.
				return new CommandResult {
					StandardOutput = stdOut.Trim(),
					StandardError = err.Trim(),
					ExitCode = timedOut ? -1 : process.ExitCode,
					TimedOut = timedOut,
					Duration = sw.Elapsed
				};
			}
		}
	}
}
