using System.Collections.Generic;
using Diag.Collect.LogProd;
using Xunit;
using Stage = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType;

namespace Diag.Tests
{
    public class LoggingTests
    {
        // A logging command takes part in a pass when its stages hold every bit of the pass: one that
        // enables after the reboot and undoes at the end runs in both of those passes, and in the silent
        // run's Enable and Disable passes, but not before the reboot.
        [Fact]
        public void ActionRunsInThePassesItsCommandsHold()
        {
            var action = new LogAction(ProductName.ProductShortName.SepAgent, "Trace", "",
                new List<ILogCmd> { new TestLogCmd { LogStage = Stage.PostRebootWithEnableAndDisable } });

            Assert.True(action.IsForStage(Stage.DoPostReboot));
            Assert.True(action.IsForStage(Stage.DoDisable));
            Assert.True(action.IsForStage(Stage.Enable));
            Assert.True(action.IsForStage(Stage.Disable));
            Assert.False(action.IsForStage(Stage.DoPreReboot));
            Assert.False(new LogAction().IsForStage(Stage.Init));
        }
    }
}
