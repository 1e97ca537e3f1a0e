/*
 * Registers an sd-exe subcommand with a --nosigcheck switch and records whether it was invoked and
 * the switch's value.
 */
using System;
using System.CommandLine;
using System.CommandLine.Binding;

namespace Diag.CmdLineCommands
{
    public sealed class CmdLineSdExe : CmdLineCommand
    {

        public override string ValueAsString { get; }
        public bool NoSigCheck { get; set; }

        public CmdLineSdExe(string name) : base(name)
        {
        }

        public override void AddTo(RootCommand rootCommand)
        {
            // With zero-or-one arity a bare --nosigcheck parses as true; left out, it is false.
            var noSigCheck
                = new Option<bool>("--nosigcheck", () => false) { Arity = ArgumentArity.ZeroOrOne };


            var command = new Command("sd-exe") { noSigCheck };

            command.SetHandler(
                (bool nosigcheck) =>
                {
                    this.IsPresent = true;
                    this.NoSigCheck = nosigcheck;
                }, noSigCheck);
            rootCommand.Add(command);
        }

        /// <summary>
        /// Any exception from the lookup yields a fresh instance, so callers get IsPresent and
        /// NoSigCheck both false instead of an error.
        /// </summary>
        public static CmdLineSdExe GetFromCmdLine(CmdLine cmdLine)
        {
            try {
                return cmdLine.FindCommand<CmdLineSdExe>("sd-exe");
            }
            catch (Exception)
            {
                return new CmdLineSdExe("sd-exe");
            }
        }
    }
}
