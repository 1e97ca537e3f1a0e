/*
 * Defines the hidden sd-reboot subcommand. AddTo builds it with --pid, --name and --state options.
 * When System.CommandLine invokes the subcommand, the handler copies the parsed values into Pid,
 * BaseName and State and sets IsPresent. The class also supplies its own two-column help text and
 * exposes the built command as HelpSymbol for ICustomHelp.
 */
using System;
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public sealed class CmdLineSdReboot : CmdLineCommand, ICustomHelp
    {
        public enum StateType
        {
            NoReboot,
            ProdLogging,
            // No sd-reboot command given (UserData.IsReboot is false); 002's Startup names it DontClean.
            NotUsed,
            /// <summary>
            /// DontClean shares NotUsed's underlying value, so either name parses to the same
            /// state.
            /// </summary>
            DontClean = NotUsed,
        }

        public Symbol HelpSymbol { get; set; }

        public string FirstColumn => "sd-reboot --pid <Pid> --name <Name> --state <State>";

        public string SecondColumn => $"Reboot{Environment.NewLine}" +
                                      $"\t\t<Pid> Pid used for ValleVan and Temp folders{Environment.NewLine}" +
                                      $"\t\t<Name> Base output name";

        public int Pid { get; set; }
        public string BaseName { get; set; }
        public StateType State { get; set; }

        public CmdLineSdReboot(string name) : base(name)
        {
        }

        public override string ValueAsString { get; }

        public override void AddTo(RootCommand rootCommand)
        {
            // Each option falls back to a default when it is left out: pid 0, empty name and
            // ProdLogging. When an option is given, ExactlyOne requires exactly one value after
            // it.
            var pidOption = new Option<int>("--pid", () => 0) { Arity = ArgumentArity.ExactlyOne };
            var nameOption = new Option<string>("--name", () => string.Empty) { Arity = ArgumentArity.ExactlyOne };
            var stateOption = new Option<StateType>("--state", () => StateType.ProdLogging) { Arity = ArgumentArity.ExactlyOne };

            var command = new Command("sd-reboot");
            command.Add(pidOption);
            command.Add(nameOption);
            command.Add(stateOption);

            HelpSymbol = command;

            // The handler runs only when sd-reboot appears on the command line, so Pid, BaseName,
            // State and IsPresent are set only in that case.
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
