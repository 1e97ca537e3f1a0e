/*
 * Runs the WPF application's startup and shutdown. AppStartup first verifies the shipped DLLs,
 * then registers ReactiveUI views from this assembly and the UI DLLs with the Splat locator. It
 * then builds the database system and command line, initializes WinStartup, starts product
 * detection and registers JSON derived types. After that it either runs the silent path and shuts
 * down or builds the pages and main window. _isDllsValid, set during startup, decides whether
 * OnExit runs WinExit, and unhandled exceptions are logged and sent as telemetry before a
 * terminating one ends the process with code 1.
 */
namespace TorvaTor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Permissions;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using Diag;
    using Diag.Collect.Product;
    using Diag.Collect.Services;
    using Diag.Collect.Win;
    using Diag.Collect.Win.Api;
    using Diag.Collect.Win.Lib;
    using Diag.Collect.Win.Start;
    using Diag.Collect.Win.Ui.Pages.HomePage;
    using Diag.Collect.Win.Ui.Pages.SavePage;
    using Diag.Collect.Win.Ui.Wizards.Scan.Collect;
    using Diag.Database.Models.DalreLin;
    using Diag.Lib;
    using static Diag.SdOs;
    using Diag.Telemetry;
    using Diag.Ui.Pages;
    using DynamicData;
    using Seltabex.Ui.Lib;
    using CmdLineCommands = Diag.CmdLineCommands;

    public partial class App
    {
        /// <summary>
        /// One instance is shared by the home page, the save page and the main window, so all three
        /// work with the same compressor.
        /// </summary>
        readonly ZipCompress _zipCompress = new ZipCompress();
        /// <summary>
        /// Stays false unless DllVerify.VerifyAll returned without throwing; OnExit reads it.
        /// </summary>
        bool _isDllsValid;
        /// <summary>
        /// Loaded from the executable's folder in this order and scanned for ReactiveUI views; the
        /// error dialog names whichever entry was being loaded when a failure happened.
        /// </summary>
        static List<string> _uiDlls = new List<string>
        {
            "CollectWinUi.dll", "SdSharedUi.dll", "ProdsWin.dll"
        };
        /// <summary>
        /// Loaded from the executable's folder after view registration; the SdJsonDerivedType
        /// attributes on their matching types are added to Json.
        /// </summary>
        static readonly List<string> _sdJsonDerivedTypes = new List<string>
        {
            "Collect.dll", "CollectWin.dll", "ProdsWin.dll"
        };

        /// <summary>
        /// Created in AppStartup and initialized in order: Init, InitCollection, then InitUi only
        /// on the interactive path.
        /// </summary>
        WinStartup _winStartup;


        /// <summary>
        /// Each failure before the command line is parsed shows a message box unless
        /// DllVerify.IsSilent reports silent arguments, then calls Shutdown and returns, so none of
        /// the later setup runs.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        void AppStartup(object sender, StartupEventArgs e)
        {
            // Set before anything else so the LogFileDebug.Write in the registration error handler
            // has a target.
            LogFileDebug.Filename = @"C:\dalrelin\v3\Svc\DalreLinDebugLog.txt";

            var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The folder goes through System32Dir.UpdateFromSysnative before it is used to load
            // DLLs and stored as ExecutionDir.
            exeDir = Diag.Lib.System32Dir.UpdateFromSysnative(exeDir);

            try
            {
                // Verification runs before any other DLL is loaded; a DllVerifyException stops
                // startup here.
                DllVerify.VerifyAll();
                _isDllsValid = true;
            }
            catch (DllVerifyException verifyEx)
            {
                _isDllsValid = false;
                CertLogger.IsWrite($"Shutting down from DllVerifyException: {verifyEx}");
                if (!DllVerify.IsSilent(e.Args))
                {
                    MessageBox.Show(verifyEx.GetAlertString(), "Alvovio Diagnostic Tool");
                }
                Shutdown();
                return;
            }

            // Hooked only after verification passes, so a verification failure never reaches this
            // handler.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // This tracks which assembly was being loaded, so the error dialog can name it; it
            // stays "TorvaTor" if registration fails on this assembly itself.
            var loadDll = "TorvaTor";
            try
            {
                // Views in this assembly are registered first, then each UI DLL's views in list
                // order.
                ReactiveUI.DependencyResolverMixins.RegisterViewsForViewModels(Splat.Locator.CurrentMutable,
                    Assembly.GetExecutingAssembly());

                foreach (var dllName in _uiDlls)
                {
                    loadDll = dllName;
                    var uiDll = Assembly.LoadFrom(Path.Combine(exeDir, dllName));
                    ReactiveUI.DependencyResolverMixins.RegisterViewsForViewModels(Splat.Locator.CurrentMutable, uiDll);
                }

                // Both view model types resolve to a new Collect view each time one is requested.
                Splat.Locator.CurrentMutable.Register(() => new Diag.Collect.Win.Ui.Wizards.Scan.Collect.Collect(), typeof(ReactiveUI.IViewFor<ScanCollectVm>));
                Splat.Locator.CurrentMutable.Register(() => new Diag.Collect.Win.Ui.Wizards.Scan.Collect.Collect(), typeof(ReactiveUI.IViewFor<Diag.Collect.Win.Ui.Wizards.Scan.Collect.LoggingCollectVm>));
            }
            catch (ReflectionTypeLoadException typeLoadEx)
            {
                // With silent arguments the type load exception is rethrown instead of showing the
                // dialog, so startup ends with the exception.
                if (DllVerify.IsSilent(e.Args))
                {
                    throw;
                }

                // Loader messages are joined with commas; for messages A and B the text becomes
                // "A, B".
                var sbLoaderExceptions = new StringBuilder();
                foreach (var ex in typeLoadEx.LoaderExceptions)
                {
                    sbLoaderExceptions.Append(sbLoaderExceptions.Length == 0 
                        ? ex!.Message 
                        : ", " + ex!.Message);
                }

                if (!DllVerify.IsSilent(e.Args))
                {

                    MessageBox.Show($"Error starting up: Loading: {loadDll}, Message: {typeLoadEx.Message}, LoaderExceptions: {sbLoaderExceptions}");

                }
                Shutdown();
                return;
            }
            catch (Exception regViewEx)
            {
                // Other failures are written to the debug log before the dialog and shutdown.
                LogFileDebug.Write($"AppStartup 2b.2: {regViewEx}");
                if (!DllVerify.IsSilent(e.Args))
                {
                    MessageBox.Show("Error starting up: Loading: " + loadDll + ", Message: " + regViewEx.Message);
                }

                Shutdown();
                return;
            }

            Diag.Properties.Current.ExecutionDir = exeDir;

            Splat.Locator.CurrentMutable
                .Register(() => new SdSecureString(), typeof(ISecureString));

            // The platform value is Ui combined by bitwise OR with the detected architecture
            // flag.
            var dbSys = new DatabaseSystem(PlatformId.Ui | GetPlatformId(), TimeZoneInfo.Local);
            var cmdLine = new CmdLine(e.Args);
            cmdLine.Commands.AddRange(CmdLineCommands.CmdLineShared.Commands);
            cmdLine.Init();

            _winStartup = new WinStartup();
            // Init receives the parsed command line and database system before InitCollection uses
            // the same command line.
            _winStartup.Init(cmdLine, dbSys, Diag.Properties.DotNet.DotNet8);

            _winStartup.InitCollection(cmdLine);

            LogFile.Current.Write($@"Using Pid: {CertLogger._pidStr}");

            // SD_LAUNCHER
            var cmdLineLauncher = cmdLine.FindCommand<CmdLineCommands.CmdLineStrArg>("sd-launcher");
            // Launcher keeps its previous value unless the sd-launcher argument is present.
            if (cmdLineLauncher != null && cmdLineLauncher.IsPresent)
            {
                Diag.Properties.Current.Launcher = cmdLineLauncher.CmdLineValue;
            }

            var encyclopediaAsm2 = typeof(System.Data.DataRowExtensions).Assembly;

            // The application closes when its last window closes; the silent path below calls
            // Shutdown itself.
            ShutdownMode = ShutdownMode.OnLastWindowClose;

            // The test product script is chosen when sd-testapp is present, otherwise the Windows
            // products script.
            var scriptName = cmdLine.FindCommand("sd-testapp").IsPresent
                ? "Diag.Collect.Win.Scripts.DetectTestProduct.xaml"
                : "Diag.Collect.Win.Scripts.DetectWinProducts.xaml";

            var userData = Diag.Properties.Current.UserData;
            // The script is loaded from the TorvaTor resources and initialized with the user data.
            // It is then handed to DetectService, whose StartAsync call is not awaited, so
            // detection continues while startup goes on.
            var encyclopediaScript = Diag.Lib.Resource.Load<DetectProducts>("TorvaTor", scriptName);
            encyclopediaScript.Init(userData);
            DetectService.Current.StartAsync(encyclopediaScript, userData);

            // Runs before the silent and interactive branches, so both see the registered JSON
            // types.
            RegisterSdJsonDerivedTypes(exeDir);

            // The native mode check runs on the thread pool and its task is discarded, so startup
            // does not wait for it.
            _ = Task.Run(CheckStLibDlls);

            // SILENT
            if (cmdLine.FindCommand("sd-s").IsPresent)
            {
                // In silent mode telemetry is sent and the application shuts down before InitUi,
                // so no pages or main window are created.
                var silent = new Silent(userData, cmdLine);
                silent.Run();
                EnttTelemetry.SendAllTelemetry();
                Shutdown();
                return;
            }



            _winStartup.InitUi();

            // Pages are added in this order and the home page starts selected.
            PageService.Current.Pages.Add(new HomePageVm(Diag.Properties.Current, _zipCompress) {IsSelected = true});
            PageService.Current.Pages.Add(new FactsPageVm(userData));
            PageService.Current.Pages.Add(new InformationPageVm(userData));
            PageService.Current.Pages.Add(new ViewerPageVm(userData));
            PageService.Current.Pages.Add(new DatabasePageVm(userData));
            PageService.Current.Pages.Add(new ArchivePageVm(userData));
            PageService.Current.Pages.Add(new SavePageVm(userData, _zipCompress));

            MainWindow = new DalreLinMainWindow(_zipCompress);

            // Sends pending telemetry when the main window closes.
            MainWindow.Closing += OnAppWindowClosing;
            MainWindow.Show();
        }

        /// <summary>
        /// Loads each assembly in _sdJsonDerivedTypes, keeps the types assignable to
        /// IHasSdJsonDerivedType, and adds every SdJsonDerivedTypeAttribute on them, inherited ones
        /// included, to Json. A type with two such attributes adds two entries.
        /// </summary>
        void RegisterSdJsonDerivedTypes(string exeDir)
        {
            foreach (var dllName in _sdJsonDerivedTypes)
            {
                var assembly = Assembly.LoadFrom(Path.Combine(exeDir, dllName));
                var types = assembly.GetTypes().Where(type => typeof(IHasSdJsonDerivedType).IsAssignableFrom(type));
                foreach (var type in types)
                {
                    var attrs = type.GetCustomAttributes(typeof(SdJsonDerivedTypeAttribute), true);
                    foreach (var attr in attrs)
                    {
                        if (attr is SdJsonDerivedTypeAttribute sdJsonDerivedType)
                        {
                            Json.Add(sdJsonDerivedType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns WinArm64 when the machine-level PROCESSOR_ARCHITECTURE equals ARM64 ignoring
        /// case, for example "arm64"; otherwise it returns Win64 on a 64-bit OS and Win32 on a
        /// 32-bit one.
        /// </summary>
        PlatformId GetPlatformId()
        {
            try
            {
                // This checks for ARM, which needs to be differentiated from 64 bit
                var envVarProcArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine);
                if (!envVarProcArchitecture.IsNullOrEmpty() && string.Compare(envVarProcArchitecture, "ARM64", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return PlatformId.WinArm64;
                }
                return Environment.Is64BitOperatingSystem ? PlatformId.Win64 : PlatformId.Win32;
            }
            catch (Exception ex)
            {
                // Any failure is logged and treated as Win32.
                LogFile.Current.Write(ex);
                return PlatformId.Win32;
            }
        }

        /// <summary>
        /// Queries each native library for its mode and records the result, unless this run follows
        /// a reboot; in that case post-reboot tasks run instead and nothing is recorded. A call
        /// that throws, for example when the DLL cannot be loaded, is recorded as Error through
        /// mode -1.
        /// </summary>
        void CheckStLibDlls()
        {
            var stLibMode = "Unknown";
            var userData = Diag.Properties.Current.UserData;
            userData.DbConfig.PlatformId.IsWin64();
            try
            {
                var scan = StLibC4.GetDevMode4();
                stLibMode = $@"StLibC4.{GetModeAsStr(scan)}";
            }
            catch
            {
                stLibMode = $@"StLibC4.{GetModeAsStr(-1)}";
            }

            try
            {
                // This result overwrites the StLibC4 text, so the stored value always names
                // StLibC5.
                var scan = StLibC5.GetDevMode5();
                stLibMode = $@"StLibC5.{GetModeAsStr(scan)}";
            }
            catch (Exception)
            {
                stLibMode = $@"StLibC5.{GetModeAsStr(-1)}";
            }

            if (!userData.IsReboot)
            {
                var objectName = new ObjectName();
                // The mode is stored as the StLibMode variable for the DalreLin product and queued
                // on the database config.
                var sdVarCacheItem = SdVarCache.Create(ProductName.ProductShortName.DalreLin, "StLibMode", stLibMode, objectName);
                userData.DbConfig.Enqueue(sdVarCacheItem);
            }
            else
            {
                SdRebooter.ExecutePostRebootTasks();
            }
        }

        /// <summary>
        /// Maps 1 to Dev, 2 to Release and -1 to Error; any other value, such as 7, gives "Unknown
        /// value: 7".
        /// </summary>
        string GetModeAsStr(int mode)
        {
            switch (mode)
            {
                case 1:
                    return "Dev";
                case 2:
                    return "Release";
                case -1:
                    return "Error";
                default:
                    return $"Unknown value: {mode}";
            }
        }

        static class StLibC5
        {
            /// <summary>
            /// The DLL is looked up when this is first called, so a missing file only fails at the
            /// call, where CheckStLibDlls catches it.
            /// </summary>
            [System.Runtime.InteropServices.DllImport(@"StLibC5.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern int GetDevMode5();
        }

        static class StLibC4
        {
            [System.Runtime.InteropServices.DllImport(@"StLibC4.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern int GetDevMode4();
        }

        /// <summary>
        /// When verification failed, startup stopped before WinStartup was created, so WinExit is
        /// skipped and only the base handler runs.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            if (!_isDllsValid)
            {
                base.OnExit(e);
                return;
            }

            WinExit.OnExit(e);
            base.OnExit(e);
        }

        void App_Exit(object sender, ExitEventArgs e)
        {
        }

        /// <summary>
        /// Logs the exception and flushes the log only if LogFile is initialized. When the object
        /// is an Exception, it is also sent as telemetry; any other object is only logged.
        /// Telemetry is then sent in finally with errors ignored.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                bool success = LogFile.Current.IsInited;

                string exceptionLogFile = string.Empty;
                if (e.ExceptionObject is Exception exceptionObject)
                {
                    exceptionObject.SendTelemetry("Unknown source", "UnhandledException");
                    if (success)
                    {
                        LogFile.Current.WriteAlways($"Exception: {exceptionObject}");
                        LogFile.Current.Flush();
                        exceptionLogFile = $"The exception information has been sent to Alvovio and logged to the file: {LogFile.Current.Filename} ";
                    }

                    string logOutput = success
                                           ? "The exception information has been sent to Alvovio and logged to the file: " + LogFile.Current.Filename + " "
                                           : $"The exception information has been sent to Alvovio, but unable to log it.  Exception: {exceptionObject}";
                }
                else
                {
                    if (success)
                    {
                        LogFile.Current.WriteAlways($"ExceptionObject: {e.ExceptionObject}");
                        LogFile.Current.Flush();
                        exceptionLogFile = $"The exception information has been sent to Alvovio and logged to the file: {LogFile.Current.Filename} ";
                    }

                    string logOutput = success
                                           ? "The exception information has been sent to Alvovio and logged to the file: " + LogFile.Current.Filename + " "
                                           : $"The exception information has been sent to Alvovio, but unable to log it.  ExceptionObject: {e.ExceptionObject}";
                }
            }
            catch (Exception)
            {
                // Failures while logging are reported by a message box, and the finally block
                // still runs.
                MessageBox.Show("Exception while trying to log an unhandled exception");
            }
            finally
            {
                try
                {
                    EnttTelemetry.SendAllTelemetry();
                }
                catch
                {
                }

                // Exit(1) runs only for terminating exceptions; for others the process continues.
                if (e.IsTerminating)
                {
                    Environment.Exit(1);
                }
            }
        }

        /// <summary>
        /// Errors from sending telemetry are ignored so they cannot interfere with closing.
        /// </summary>
        void OnAppWindowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                EnttTelemetry.SendAllTelemetry();
            }
            catch
            {
            }
        }
    }
}
