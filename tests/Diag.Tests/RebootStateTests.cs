using System.Collections.Generic;
using System.Linq;
using Diag.Collect.LogProd;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.LogCmds;
using Diag.Collect.Win.Ui.Wizards.Scan.Reproduce;
using Diag.Database.Models.Win;
using Diag.Lib;
using Xunit;
using Stage = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType;

namespace Diag.Tests
{
    public class RebootStateTests
    {
        // The wizard writes the chosen logging commands as JSON before the reboot (RebootData.Write) and
        // reads them after it (RebootData.Read), with the command types registered as App registers them.
        // Each command comes back with its values, and the passes after the reboot run the commands whose
        // stages hold them; the registry command restores the value it saved when enabling.
        // (The key saved beside the JSON uses a Windows key container, which this platform lacks.)
        [Fact]
        public void LoggingCommandsReadBackAfterTheRebootAndRunInTheirPasses()
        {
            foreach (var assembly in new[] { typeof(RebootCmd).Assembly, typeof(RegValueCmd).Assembly })
                foreach (var type in assembly.GetTypes().Where(t => typeof(IHasSdJsonDerivedType).IsAssignableFrom(t)))
                    foreach (SdJsonDerivedTypeAttribute attr in type.GetCustomAttributes(typeof(SdJsonDerivedTypeAttribute), true))
                        Json.Add(attr);

            var cmds = new List<ILogCmd>
            {
                new RebootCmd("Reboot"),
                new RegValueCmd(@"SOFTWARE\Trace", OsRedirection.w3264, new RegDword("Level", 7), Stage.PostRebootWithEnableAndDisable, "Trace level")
                    { RegValueOld = new RegString("Level", "old") },
                new ExecuteCmdWin(ProcessInput.CreateLinuxCmdProcess("/bin/true", "stop"), Stage.DoDisable, "Stop"),
            };
            var product = new LogProduct { ProductShortName = "SepAgent", LogActions = new List<LogAction> { new(ProductName.ProductShortName.SepAgent, "Trace", "", cmds) } };

            var json = new RebootData(new TimerOptions { IsUntilTimer = true, UntilTimer = 30 }, new List<LogProduct> { product }).ToJsonString();
            var back = json.FromJsonString<RebootData>(Json.SystemTextJsonVersion);

            Assert.Equal(30, back.TimerOptions.UntilTimer);
            var read = back.LogProducts.Single().LogActions.Single().LogCmds;
            Assert.True(back.LogProducts[0].IsRebootStageNeeded);
            var reg = Assert.IsType<RegValueCmd>(read[1]);
            Assert.Equal((@"SOFTWARE\Trace", "Level", 7, "old"), (reg.Key, reg.RegValue.Name, reg.RegValue.IntValue, reg.RegValueOld.StringValue));
            Assert.Equal("/bin/true", Assert.IsType<ExecuteCmdWin>(read[2]).ProcessInput.Executable);

            Assert.False(back.LogProducts[0].IsForStage(Stage.DoPreReboot));
            string InPass(Stage pass) => string.Join(",", read.Where(c => (c.LogStage & pass) == pass).Select(c => c.LogCmdName));
            Assert.Equal("RegValueCmd", InPass(Stage.DoPostReboot));
            Assert.Equal("RegValueCmd,ExecuteCmdWin", InPass(Stage.DoDisable));
        }
    }
}
