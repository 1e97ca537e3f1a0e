using System;

namespace Diag.Collect.Win.Api
{
	/// <summary>
	/// What a console command left behind (CommandRunner.RunCommand): its output streams, exit code,
	/// whether it was killed on timeout, and how long it ran.
	/// </summary>
	public class CommandResult
	{
		public string StandardOutput { get; set; }
		public string StandardError { get; set; }
		public int ExitCode { get; set; }
		public bool TimedOut { get; set; }
		public TimeSpan Duration { get; set; }

		/// <summary>Exit code 0 and not timed out.</summary>
		public bool IsSuccess => ExitCode == 0 && !TimedOut;
	}
}
