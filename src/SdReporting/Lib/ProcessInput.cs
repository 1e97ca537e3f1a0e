/*
 * Describes a process to launch and builds its ProcessStartInfo: executable, arguments, input text
 * or input file, elevation, redirection and working directory. The factory methods preset common
 * cases. Elevated and collect runs set the working directory to the executable's folder and decide
 * signature checking from the command-line options. Linux commands only set redirection.
 * QuoteForCommandLine builds argument strings following the Microsoft C runtime quoting rules.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using static Diag.LogFile;
using Diag.CmdLineCommands;

namespace Diag.Lib
{
using System;
using static Diag.LogFile;
using System.Diagnostics;

public sealed class ProcessInput
{
  public static ProcessInput CreateElevatedProcess(string executable, string args, CmdLineSdExe cmdLineSdExe)
  {
    return new ProcessInput()
    {
      Executable = executable,
      Arguments = args,
      IsElevated = true,
      IsValidCertRequired = CheckIsValidCertRequired(cmdLineSdExe),
      WorkingDirectory = System.IO.Path.GetDirectoryName(executable)
    };
  }
  public static ProcessInput CreateCollectProcess(string executable, string args, CmdLineSdExe cmdLineSdExe)
  {
    return new ProcessInput()
    {
      Executable = executable,
      Arguments = args,
      IsElevated = true,
      IsValidCertRequired = CheckIsValidCertRequired(cmdLineSdExe),
      IsRedirected = true,
      WorkingDirectory = System.IO.Path.GetDirectoryName(executable)
    };
  }

  public static ProcessInput CreateLinuxCmdProcess(string executable, string args)
  {
    return new ProcessInput()
    {
      Executable = executable,
      Arguments = args,
      IsRedirected = true
    };
  }

  /// <summary>
  /// A certificate is required unless the options are present and NoSigCheck is set. A null
  /// cmdLineSdExe therefore gives true, while an exception is logged and gives false.
  /// </summary>
  static bool CheckIsValidCertRequired(CmdLineSdExe cmdLineSdExe)
  {
    try { return cmdLineSdExe?.IsPresent != true || cmdLineSdExe?.NoSigCheck != true; }
    catch (Exception e) { Diag.LogFile.Current.Write(e); return false; }
  }

  public string Executable { get; set; }

  public string Arguments { get; set; }

  public string InputFile { get; set; }

  public string InputContents { get; set; }

  public bool IsElevated { get; set; }

  public bool IsValidCertRequired { get; set; }

  public bool IsRedirected { get; set; }

  public string WorkingDirectory { get; set; }

  public int TimeoutSecs { get; set; }

  /// <summary>
  /// The getter has side effects: it can load InputContents from InputFile and set IsRedirected.
  /// It is built from the members above, so JSON (a command kept over a reboot) does not carry it.
  /// </summary>
  [System.Text.Json.Serialization.JsonIgnore]
  public ProcessStartInfo ProcessStartInfo
  {
    get
    {
      // Every process starts with no visible window, and the arguments are passed through
      // unchanged.
      var psi = new ProcessStartInfo(Executable){ CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden, Arguments = Arguments};

      // The "runas" verb asks for elevation.
      if (IsElevated)
        psi.Verb = "runas";

      if (!string.IsNullOrEmpty(WorkingDirectory))
        psi.WorkingDirectory = WorkingDirectory;

      if (!string.IsNullOrEmpty(InputFile) || !string.IsNullOrEmpty(InputContents))
      {
        // File contents replace any InputContents already set. If the read fails, the error is
        // logged and the earlier InputContents is kept.
        if (!string.IsNullOrEmpty(InputFile))
        try
        {
          InputContents = System.IO.File.ReadAllText(InputFile);
        }
        catch (Exception e)
        {
            Diag.LogFile.Current.Write(e);
        }

        // Any non-empty input forces redirection, so the input can be written to the process's
        // standard input.
        if (!string.IsNullOrEmpty(InputContents))
          IsRedirected = true;
      }

      if (IsRedirected)
      {
        // Redirecting the standard streams requires UseShellExecute to be false.
        psi.UseShellExecute = false;
        psi.RedirectStandardError = true;
        psi.RedirectStandardOutput = true;
        psi.RedirectStandardInput = true;
      }

      return psi;
    }
  }

  /// <summary>
  /// Quote a sequence of arguments using MS C Runtime rules
  /// </summary>
  /// <param name="arguments"></param>
  /// <returns></returns>
  public static string QuoteForCommandLine(IEnumerable<string> arguments)
  {
    // A null sequence gives null and an empty sequence gives an empty string; the arguments are
    // separated by single spaces.
    if (arguments == null) return null;
    var sb = new StringBuilder();
    foreach (var s in arguments) sb.AppendDelimited(QuoteForCommandLine(s), " ");
    return sb.ToString();
  }

  /// <summary>
  /// Quote a string using MS CRT rules
  /// </summary>
  /// <param name="s"></param>
  /// <returns></returns>
  public static string QuoteForCommandLine(string s)
  {
    // A string with no space, tab or quote is returned unchanged, including the empty string.
    if (s.IndexOfAny(new char[] { ' ', '\t', '"' }) < 0) return s;
    int n_backslashes = 0;
    var b = new StringBuilder(s.Length * 2);
    b.Append("\"");
    foreach (var c in s)
    {
      switch (c)
      {
        case '\t':
        case ' ':
          n_backslashes = 0;
          break;
        // Backslashes just before a quote are doubled and the quote is escaped. For example, a\"b
        // becomes "a\\\"b".
        case '"':
          DoubleBackslashes(b, ref n_backslashes);
          n_backslashes = 0;
          b.Append('\\');
          break;
        case '\\':
          n_backslashes++;
          break;
        default:
          n_backslashes = 0;
          break;
      }
      b.Append(c);
    }

    // Trailing backslashes are doubled so that they do not escape the closing quote. For example,
    // my dir\ becomes "my dir\\".
    EndQuote(b, n_backslashes);
    return b.ToString();
  }

  private static void DoubleBackslashes(StringBuilder b, ref int n_backslashes)
  {
    while (n_backslashes > 0) { b.Append('\\'); n_backslashes -= 1; }
  }

  private static void EndQuote(StringBuilder b, int n_backslashes)
  {
    DoubleBackslashes(b, ref n_backslashes);
    b.Append('\"');
  }

  }
}
