using DynamicData;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using Diag;
using Diag.Viewer.Win.Menu;
using Diag.Lib;
using System.Text.Json;
using Diag.CmdLineCommands;
using Diag.Telemetry;
using Diag.Telemetry.Reporting;
using Diag.Ui.Services.Menu;
using ReactiveUI;
using Splat;
using Properties = Diag.Properties;

namespace BriroZa;

// <summary>
// Interaction logic for App.xaml
// </summary>
public partial class App
{
  protected override void OnStartup(StartupEventArgs e)
  {
    // Registered before anything else so failures during startup are also logged and reported.
    AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

    // The sd-open file is named from the start's working folder, which is changed to the
    // executable's below; e.Args keeps the full path for the command line parsed from it.
    var openAt = Array.IndexOf(e.Args, CmdLineShared.SdOpen) + 1;
    if (openAt > 0 && openAt < e.Args.Length && e.Args[openAt].Length > 0)
    {
      e.Args[openAt] = Path.GetFullPath(e.Args[openAt]);
    }

    // Find main assembly
    var currentAssemblyName = "DalreLinExtract";

    try
    {
      var location = Assembly.GetEntryAssembly()?.Location;
      if (location != null)
      {
        var appFolder = Path.GetDirectoryName(location);

        if (appFolder != null)
        {
          // Relative loads such as "SdSharedUi.dll" below resolve against the working directory,
          // so it must point at the executable's folder first.
          Directory.SetCurrentDirectory(appFolder);
        }
      }

      // Register all ViewModel \ View pairs in the origin project
      Locator.CurrentMutable.RegisterViewsForViewModels(typeof(App).Assembly);

      // Register all ViewModel \ View pairs in SDShared
      currentAssemblyName = "SdSharedUi.dll";
      
      // The name is set just before loading so the error message names the assembly that failed.
      var sharedAssembly = Assembly.LoadFrom(currentAssemblyName);
      Locator.CurrentMutable.RegisterViewsForViewModels(sharedAssembly);
    }
    catch (ReflectionTypeLoadException typeLoadException)
    {
      var sb = new StringBuilder();

      foreach (var loaderException in typeLoadException.LoaderExceptions)
      {
        // Messages are comma-separated, with no leading separator before the first.
        sb.Append(sb.Length == 0
          ? loaderException.Message
          : ", " + loaderException.Message);
      }

      MessageBox.Show($"Error starting up: Loading: {
        currentAssemblyName}, Message: {
        typeLoadException.Message}, LoaderExceptions: {
        sb}");

      // Need to re-throw an exception here \ exit the application, as the ViewModel \ View MUST be registered for ReactiveUI
      // otherwise a nasty "View Resolution Failure" exception will be thrown at application runtime
      throw;
    }
    catch (Exception ex)
    {
      MessageBox.Show($"Error starting up: Loading: {
        currentAssemblyName}, Message: {
        ex.Message}");

      // Need to re-throw an exception here \ exit the application, as the ViewModel \ View MUST be registered for ReactiveUI
      // otherwise a nasty "View Resolution Failure" exception will be thrown at application runtime
      throw;
    }

    // Any requested version of System.Text.Json is answered with the copy already loaded.
    // Returning null for every other name leaves normal resolution failure in place.
    AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

    Diag.Properties.Current.IsViewer = true;
    Diag.Telemetry.Properties.Current.Product = "brileroviewer";
    Diag.Properties.Current.AppTitle = Diag.Properties.Current.ToolName;

    MenuService.Current.Items.AddRange(ViewerFileMenu.Create());
    MenuService.Current.Items.AddRange(ViewerHelpMenu.Create());

    // This also sets the telemetry machine and session ids, so it must run before the Run event is
    // sent.
    SetBaseAndPrivateTempDirs(e.Args);
    
    new Diag.Telemetry.Reporting.Run(Diag.Telemetry.Reporting.Run.EditionType.BrileRoViewer).Send();

    base.OnStartup(e);
  }

  private void SetBaseAndPrivateTempDirs(string[] args)
  {
    int progPid = System.Diagnostics.Process.GetCurrentProcess().Id;

    var cmdLine = new CmdLine(args);
    cmdLine.Commands.AddRange(CmdLineShared.Commands);

    cmdLine.Init();

    // Ids are set before the debug-server switch and before any log or telemetry use below.
    InitTelemetry();

    if (NonProdTelemetry.IsTelDebug(cmdLine))
    {
      EnttTelemetry.use_debug_server = true;
    }

    Diag.Properties.Current.CmdLine = cmdLine;

    var baseDir = ResolveBaseDir(cmdLine);
    Diag.Properties.Current.BaseDir = baseDir;
    Diag.Properties.Current.PrivateTempDir = new TempFolder(SdFileTempFolder.BuildPath(baseDir, progPid));
    Diag.Properties.Current.PrivateTempDir.Create();

    // The process id keeps the log names of concurrent instances apart, e.g. pid 4321 gives
    // "BriroZa4321.log" in the base folder.
    var logFilePath = Path.Combine(baseDir, $"BriroZa{progPid}.log");
    LogFile.Current.Init(logFilePath, cmdLine, false);
  }

  private static string ResolveBaseDir(CmdLine cmdLine)
  {
    var tmpdirArg = cmdLine.FindCommand<CmdLineStrArg>("sd-ac-temp");

    // A switch given without a value, or with an empty one, falls back to the temp folder.
    if (tmpdirArg is { IsPresent: true } &&
        !string.IsNullOrEmpty(tmpdirArg.CmdLineValue))
    {
      return tmpdirArg.CmdLineValue;
    }

    return GetEnvironmentTemp();
  }

  /// <summary>
  /// The user's temp variable wins over the machine's; the system temp path is used only when
  /// neither is set.
  /// </summary>
  private static string GetEnvironmentTemp() =>
    Environment.GetEnvironmentVariable("temp", EnvironmentVariableTarget.User)
    ?? Environment.GetEnvironmentVariable("temp", EnvironmentVariableTarget.Machine)
    ?? Path.GetTempPath();

  private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
  {
    // The trailing comma matches only this exact assembly name, not longer names that share the
    // prefix.
    return args.Name.StartsWith("System.Text.Json,") 
      ? typeof(JsonSerializer).Assembly
      : null;
  }

  private void InitTelemetry()
  {
    Diag.Telemetry.Properties.Current.MachineId = CreateMachineId();
    Diag.Telemetry.Properties.Current.SessionId = SdGuid.Guid(true);
  }

  protected string CreateMachineId() => SdGuid.Guid(true);

  private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
  {
    try
    {
      // Read once, so the logged and unlogged branches agree even if logging state changes
      // meanwhile.
      var wasLoggerInitted = LogFile.Current.IsInited;
      var exMessage = string.Empty;

      if (e.ExceptionObject is Exception ex)
      {
        ex.SendTelemetry("Unknown source", "UnhandledException");

        if (wasLoggerInitted)
        {
          LogFile.Current.WriteAlways($"Exception: {ex}");
          LogFile.Current.Flush();
          exMessage = "The exception information has been sent to Alvovio and logged to the file: " + LogFile.Current.Filename + " ";
        }
        else
        {
          exMessage = $"The exception information has been sent to Alvovio, but unable to log it.  Exception: {ex}";
        }
      }
      else
      {
        if (wasLoggerInitted)
        {
          LogFile.Current.WriteAlways($"ExceptionObject: {e.ExceptionObject}");
          LogFile.Current.Flush();
          exMessage = "The exception information has been sent to Alvovio and logged to the file: " + LogFile.Current.Filename + " ";
        }
        else
        {
          exMessage = $"The exception information has been sent to Alvovio, but unable to log it.  ExceptionObject: {e.ExceptionObject}";
        }
      }
    }
    catch (Exception)
    {
      MessageBox.Show("Exception while trying to log an unhandled exception");
    }
    finally
    {
      // A failed send must not stop the exit below.
      try
      {
        EnttTelemetry.SendAllTelemetry();
      }
      catch
      {
        // ignored
      }

      // Exits only when the runtime is already terminating, with code 1, so the process ends after
      // telemetry is flushed.
      if (e.IsTerminating)
      {
        Environment.Exit(1);
      }
    }
  }
}
