/*
 * Registers an sd-reboot subcommand with --pid, --name and --state options, and copies the three
 * values into Pid, BaseName and State when the parser invokes it. HelpSymbol is set to the command
 * inside AddTo so that the custom two-column help row can be matched to it.
 */
using System;
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public sealed class CmdLineSdReboot : CmdLineCommand, ICustomHelp
    {
        public Symbol HelpSymbol { get; set; }
        public string FirstColumn { get { return "sd-reboot --pid <Pid> --name <Name> --state <State>"; } }
        public string SecondColumn { get { return "Reboot" + Environment.NewLine +
                                    "\t\t<Pid> Pid used for ValleVan and Temp folders" + Environment.NewLine +
                                    "\t\t<Name> Base output name"; } }

        /// <summary>
        /// Pid names the ValleVan and Temp folders to reuse after the reboot.
        /// </summary>
        public int Pid { get; set; }
        public string BaseName { get; set; }
        public StateType State { get; set; }
        public CmdLineSdReboot(string name) : base(name)
        {
        }

        public override string ValueAsString { get; }

        public enum StateType
        {
            NoReboot = 0,
            ProdLogging = 1
        }

        public override void AddTo(RootCommand rootCommand)
        {
            // Each option has a default, so an omitted one gives Pid 0, an empty BaseName or State
            // ProdLogging; ExactlyOne only demands a value when the option is written.
            var pidOption = new Option<int>("--pid", () => { return 0; });
            pidOption.Arity = ArgumentArity.ExactlyOne;

            var nameOption = new Option<string>("--name", () => { return string.Empty; });
            nameOption.Arity = ArgumentArity.ExactlyOne;

            // The value is parsed into StateType by member name, for example "--state NoReboot".
            var stateOption = new Option<StateType>("--state", () => { return StateType.ProdLogging; });
            stateOption.Arity = ArgumentArity.ExactlyOne;

            var command = new Command("sd-reboot");
            command.Add(pidOption);
            command.Add(nameOption);
            command.Add(stateOption);
            HelpSymbol = command;

            command.SetHandler((pidArg, nameArg, stateArg) =>
            {
                IsPresent = true;
                Pid = pidArg;
                BaseName = nameArg;
                State = stateArg;
            }, pidOption, nameOption, stateOption);
            rootCommand.Add(command);
        }
    }
}
