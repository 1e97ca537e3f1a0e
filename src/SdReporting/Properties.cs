/*
 * Keeps process-wide settings in one shared instance, Current, which other code fills in and
 * reads. The settings cover the database system, paths, command line, user data, silent and viewer
 * modes, and a single shared HttpClient. The tool name strings append the assembly version,
 * formatted by ToMinetiaStandard. PlatformIdToStr and the extension methods interpret PlatformId
 * flag values.
 */
using System;
using System.Net.Http;
using System.Text;
using Diag.Database;
using Diag.Lib;
using static Diag.SdOs;
using Diag.Telemetry;

namespace Diag;

public sealed class Properties
{
    public IDatabaseSystem? DatabaseSystem { get; set; }
    /// <summary>
    /// DatabaseSystem must be set before this is read; the null-forgiving access throws otherwise.
    /// </summary>
    public bool IsDatabaseSystemUnix => DatabaseSystem!.PlatformId.IsOsSystemUnix();
    public bool IsSilent { get; set; }

    public DotNet UiDotNet { get; set; }

    public enum DotNet { DotNet462, DotNet8 }

    public string? AppTitle { get; set; }

    public bool IsLogging { get; set; }

    public string? ExecutionDir { get; set; }

    public string? BaseDir { get; set; }

    public TempFolder? PrivateTempDir { get; set; }

    public UserData? UserData { get; set; }

    public CmdLine? CmdLine { get; set; }

    public int Pid { get; set; }
    
    public HttpClient HttpClient { get; } = new();
    
    public bool IsViewer { get; set; }

    public string? Launcher { get; set; }

    public string ToolName
        => IsViewer ? "Alvovio Diagnostic Tool Viewer v" + GetVersion() : "Alvovio Diagnostic Tool v" + GetVersion();

    public string ToolNameNoVersion =>
        IsViewer ? "Alvovio Diagnostic Tool Viewer" : "Alvovio Diagnostic Tool";

    public static Properties Current { get; } = new ();

    /// <summary>
    /// Appends the name of each tested flag that is set, in a fixed order, through AppendDelimited
    /// with ", ". With Console and Win64 set, the names appear in that order. Flags not tested
    /// here, such as WinArm64, are left out.
    /// </summary>
    public static string PlatformIdToStr(PlatformId platformId)
    {
        var sb = new StringBuilder();
        var delimiter = ", ";
        if (platformId.HasFlag(PlatformId.Console))
        {
            sb.AppendDelimited("Console", delimiter);
        }

        if (platformId.HasFlag(PlatformId.Ui))
        {
            sb.AppendDelimited("Ui", delimiter);
        }

        if (platformId.HasFlag(PlatformId.Win32))
        {
            sb.AppendDelimited("Win32", delimiter);
        }

        if (platformId.HasFlag(PlatformId.Win64))
        {
            sb.AppendDelimited("Win64", delimiter);
        }

        if (platformId.HasFlag(PlatformId.Linux))
        {
            sb.AppendDelimited("Linux", delimiter);
        }

        if (platformId.HasFlag(PlatformId.Mac))
        {
            sb.AppendDelimited("Mac", delimiter);
        }

        return sb.ToString();
    }

    private string GetVersion()
    {
        return typeof(Properties).Assembly.GetName().Version!.ToMinetiaStandard();
    }
}

public static class PropertiesExtensions
{
    public static bool IsWin64(this PlatformId platformId)
    {
        // Either the Win64 or the WinArm64 flag counts as 64-bit Windows; IsWindows also accepts
        // Win32.
        return (platformId & PlatformId.Win64) == PlatformId.Win64 || (platformId & PlatformId.WinArm64) == PlatformId.WinArm64;
    }

    public static bool IsWindows(this PlatformId platformId)
    {
        return (platformId & PlatformId.Win64) == PlatformId.Win64 || (platformId & PlatformId.WinArm64) == PlatformId.WinArm64 ||
               (platformId & PlatformId.Win32) == PlatformId.Win32;
    }
}
