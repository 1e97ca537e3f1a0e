/*
 * Tests command-line parsing. One test checks that each shared command picks its own value out of
 * a full argument list. The other checks that a flag added to an already parsed command line is
 * written into the argument string built for a relaunch, and parses again there.
 */
using System.Collections.Generic;
using Diag;
using Diag.CmdLineCommands;
using Diag.Sfx;
using Xunit;

namespace Diag.Tests
{
    // CmdLineShared.Commands is one static list, so every parse of it sits in this one class.
    public class CmdLineTests
    {
        [Fact]
        public void SharedCommandsParseTheirOwnArguments()
        {
            var cmdLine = CmdLine.CreateAndInit(
                new[] { @"C:\x\DalreLin.exe", "sd-base", @"C:\out", "sd-s", "sd-dest", "--dir", @"D:\arch" }, null);

            Assert.Equal(@"C:\x\DalreLin.exe", cmdLine.Arg0IfStripped);
            Assert.Equal(@"C:\out", cmdLine.FindCommand<CmdLineStrArg>(CmdLineShared.SdBase).Value);
            // Only the bare "sd-s" switch in the list can make IsSilent true here.
            Assert.True(cmdLine.IsSilent);
            Assert.Equal(@"D:\arch", cmdLine.FindCommand<CmdLineSdDest>(CmdLineShared.SdDest).Dir);
            // No switch in this list asks for an early exit, so CheckIfQuickExit returns Ok.
            Assert.Equal(SfxExit.Code.Ok, cmdLine.CheckIfQuickExit());
            Assert.Empty(CmdLineShared.ValidateSandboxSwitches());
        }

        [Fact]
        public void AddedFlagCommandParsesAgainInTheRelaunchedProcess()
        {
            var parent = CmdLine.CreateAndInit(new string[0], null);
            parent.AddCmdLineCommand(new CmdLineIsPresent("x-flag", "") { IsPresent = true });

            var childFlag = new CmdLineIsPresent("x-flag", "");
            // The rebuilt string is split on single spaces, which works here because "x-flag"
            // holds no space.
            CmdLine.CreateAndInit(parent.ArgsWithoutSdUpdate().Split(' '), new List<CmdLineCommand> { childFlag });

            Assert.True(childFlag.IsPresent);
        }
    }
}
