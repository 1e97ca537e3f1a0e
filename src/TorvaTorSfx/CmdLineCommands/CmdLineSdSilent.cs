/*
 * Registers the sd-s subcommand with an optional integer --cpu option that defaults to 0, and
 * records presence and the value when the parser invokes it.
 */
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public class CmdLineSdSilent : CmdLineCommand
    {
        public int Cpu { get; set; }
        public override string ValueAsString { get; }

        public CmdLineSdSilent(string name) : base(name)
        {
        }

        public override void AddTo(RootCommand rootCommand)
        {
            var option = new Option<int>("--cpu", () => { return 0; });
            option.Arity = ArgumentArity.ZeroOrOne;

            // The command name is fixed as "sd-s" here rather than taken from Name.
            var command = new Command("sd-s");
            command.Add(option);

            command.SetHandler((cpu) =>
            {
                IsPresent = true;
                Cpu = cpu;
            }, option);
            rootCommand.Add(command);
        }
    }
}
