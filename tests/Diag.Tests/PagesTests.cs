using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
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

        // A firewall rule's raw traffic goes to the Packet Log and its events to the Traffic Log; the
        // viewer's policy table names in its Log column the log that each flag writes to.
        [Fact]
        public void FirewallRuleLogColumnNamesTheLogEachFlagWritesTo()
        {
            object Schema(string name) => Activator.CreateInstance(SdSharedUi.GetType("Diag.Ui.Products.Sep.Console.Xml.SchemaXsd." + name, true)!)!;
            dynamic raw = Schema("FirewallRule"), ev = Schema("FirewallRule");
            raw.Name = "Raw";
            raw.Action = (dynamic)Schema("Action");
            raw.Action.LogProcess = (dynamic)Schema("LogProcess");
            raw.Action.LogProcess.LogRawTraffic = true;
            ev.Name = "Event";
            ev.Action = (dynamic)Schema("Action");
            ev.Action.LogProcess = (dynamic)Schema("LogProcess");
            ev.Action.LogProcess.LogEvent = true;
            var rules = Array.CreateInstance(((object)raw).GetType(), 2);
            rules.SetValue(raw, 0);
            rules.SetValue(ev, 1);

            var policies = Activator.CreateInstance(SdSharedUi.GetType("Diag.Ui.Products.Sep.Console.Policy.FirewallPoliciesTable", true)!, true)!;
            var table = (DataTable)policies.GetType().GetMethod("CreateDataTable")!.Invoke(policies, new object[] { "Firewall" })!;
            policies.GetType().GetMethod("AddRules", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(policies, new object[] { table, "Policy", "Windows", "Enforced", rules });

            Assert.Equal(new[] { ("Raw", "Write to Packet Log  "), ("Event", "Write to Traffic Log  ") },
                table.Rows.Cast<DataRow>().Select(row => ((string)row["RuleName"], (string)row["Log"])));
        }

        // Opening a database file that can't be read (here an empty one) is a Realm error of no schema
        // version: the dialog shows it as an error instead of migrating the file and opening it as done.
        [Fact]
        public void UnreadableDatabaseFileIsShownAsAnErrorNotMigrated()
        {
            ReportsTests.InTempDir(dir =>
            {
                var source = Path.Combine(dir, "scan." + DbConfig.Extension);
                File.WriteAllBytes(source, Array.Empty<byte>());
                var privateTempDir = Properties.Current.PrivateTempDir;
                Properties.Current.PrivateTempDir = new TempFolder(Path.Combine(dir, "View"));
                Properties.Current.PrivateTempDir.Create();
                try
                {
                    var vm = Activator.CreateInstance(SdSharedUi.GetType("Diag.Ui.Dialogs.ShowFileOpeningVm", true)!, new object?[] { null })!;
                    vm.GetType().GetMethod("Init")!.Invoke(vm, new object[] { source, SdFileType.NotSet });
                    vm.GetType().GetMethod("Open", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(vm, null);

                    bool Flag(string name) => (bool)vm.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(vm)!;
                    Assert.True(Flag("IsStatusError"));
                    Assert.False(Flag("IsDone"));
                }
                finally
                {
                    Properties.Current.PrivateTempDir = privateTempDir;
                }
            });
        }
    }
}
