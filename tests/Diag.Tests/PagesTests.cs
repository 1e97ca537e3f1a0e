using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Diag.CmdLineCommands;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using ReactiveUI;
using Xunit;

namespace Diag.Tests
{
    public class PagesTests
    {
        // SdSharedUi is WPF and stays out of this folder: its page view models and log parsers load from its own build folder.
        internal static readonly Assembly SdSharedUi = new AssemblyLoadContext("SdSharedUi").LoadFromAssemblyPath(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
            "../../../../../src/SdSharedUi/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name, "net10.0-windows/SdSharedUi.dll")));

        // A page is activated each time its view is shown again: the optional commands of a previous scan
        // are listed once, not once per showing.
        [Fact]
        public void OptionalCommandsAreListedOnceWhenThePageIsShownAgain()
        {
            ReportsTests.InTempDir(dir =>
            {
                var dbFilename = Path.Combine(dir, "scan." + DbConfig.Extension);
                var dbConfig = new DbConfig(dbFilename, new DatabaseTests.LinuxSystem());
                dbConfig.Enqueue(new SdCmdOptionalCache { Title = "Netstat", Cmd = "netstat -an", WasRun = true });
                dbConfig.Enqueue(new SdCmdOptionalCache { Title = "Route", Cmd = "route print" });
                dbConfig.FlushWriteQueue(null);
                var userData = new UserData(dbFilename, new TempFolder(Path.Combine(dir, "Temp")), dir, CmdLineSdReboot.StateType.NotUsed)
                    { DbConfig = dbConfig, SdFileType = SdFileType.Previous };

                var page = Activator.CreateInstance(SdSharedUi.GetType("Diag.Ui.Pages.OptionalCmdsVm", true)!, userData)!;
                var activator = ((IActivatableViewModel)page).Activator;
                activator.Activate().Dispose();
                using (activator.Activate())
                {
                    var rows = (IList)page.GetType().GetProperty("OptionalCmds")!.GetValue(page)!;
                    Assert.Equal(2, rows.Count);
                }
            });
        }
    }
}
