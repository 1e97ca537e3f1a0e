/*
 * Holds the captured standard output and error text, exit code, timing and any exception of one
 * process run, and formats them into a text report. TimerStart starts the stopwatch and stamps
 * StartDateTime. TimerStop stops it, stamps EndDateTime and keeps the ProcessInput. FullOutput
 * then combines the buffered output with the executable and arguments from that stored input.
 */
using System.Diagnostics;
using System.Text;

namespace Diag.Lib
{
using System;
using static Diag.LogFile;
using System.Diagnostics;

/// <summary>
/// TimerStop must run before FullOutput, which reads the stored ProcessInput.
/// </summary>
public sealed class ProcessOutput
{
  /// <summary>
  /// Set only by TimerStop; FullOutput reads Executable and Arguments from it.
  /// </summary>
  ProcessInput _processInput = null;
  public StringBuilder StandardOutput { get; } = new StringBuilder();

  public StringBuilder ErrorOutput { get; } = new StringBuilder();

  public bool IsStandardOutputOnly { get; set; } = false;

  public int ExitCode { get; set; }

  public bool IsTimedOut { get; set; }

  public Exception Exception { get; set; }

  public bool IsExeExists { get; set; }

  public DateTime StartDateTime { get; set; }

  public DateTime EndDateTime { get; set; }

  /// <summary>
  /// Stopwatch.Start resumes without resetting, so a second TimerStart/TimerStop pair adds to the
  /// earlier elapsed time.
  /// </summary>
  System.Diagnostics.Stopwatch _timer = new System.Diagnostics.Stopwatch();

  public void TimerStart()
  {
    _timer.Start();
    StartDateTime = DateTime.Now;
  }

  public void TimerStop(ProcessInput input)
  {
    _timer.Stop();
    _processInput = input;
    EndDateTime = DateTime.Now;
  }

  public string FullOutput()
  {
    var sb = new StringBuilder();

    // With both streams present each gets its own end marker; with one, a generic marker is used.
    if (StandardOutput.Length > 0 && ErrorOutput.Length > 0)
    {
      sb.AppendLine(StandardOutput.ToString());
      sb.AppendLine("=================  End of the StandardOutput ================= ");
      sb.AppendLine();
      sb.AppendLine(ErrorOutput.ToString());
      sb.AppendLine("=================  End of the ErrorOutput ================= ");
    }
    else if(StandardOutput.Length > 0)
    {
      sb.AppendLine(StandardOutput.ToString());
      sb.AppendLine("=================  " + "End of the output" + " ================= " );
    }
    else if(ErrorOutput.Length > 0)
    {
      sb.AppendLine(ErrorOutput.ToString());
      sb.AppendLine("=================  " + "End of the output" + " ================= ");
    }
    // When both buffers are empty, the report holds only this blank line and the summary lines
    // below.
    sb.AppendLine();
    // This is the time the text was built, not EndDateTime.
    sb.AppendLine($"Output created: {DateTime.Now} ");
    sb.AppendLine("Command: " + this._processInput.Executable);
    sb.AppendLine("Command exist: " + $"{IsExeExists}");
    sb.AppendLine("Args: " + this._processInput.Arguments);
    // Comes from the stopwatch rather than from EndDateTime minus StartDateTime.
    sb.AppendLine("Time to execute (milliseconds): " + $"{_timer.ElapsedMilliseconds}");
    sb.AppendLine("ExitCode: " + $"{ExitCode}");

    // The exception line is written only when an exception was recorded.
    if (this.Exception != null)
      sb.AppendLine("Exception message: " + Exception.Message);

    return sb.ToString();
  }


}
}
