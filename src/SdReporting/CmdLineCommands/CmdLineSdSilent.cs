/*
 * Adds the sd-s subcommand with an optional integer --cpu option. When the subcommand is invoked,
 * the handler sets IsPresent and stores the value in Cpu, which is 0 if --cpu is left out.
 */
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public class CmdLineSdSilent : CmdLineCommand
    {
        public int Cpu { get; set; }

        public override string ValueAsString { get; }

        public CmdLineSdSilent(string name) : base(name) { }

        public override void AddTo(RootCommand rootCommand)
        {
            var cpuOption = new Option<int>("--cpu", () => 0) { Arity = ArgumentArity.ZeroOrOne };

            // The literal matches CmdLineShared.SdSilent, the name this object is created with.
            var command = new Command("sd-s");
            command.Add(cpuOption);

            command.SetHandler((cpu) =>
            {
                IsPresent = true;

                Cpu = cpu;

            }, cpuOption);

            rootCommand.Add(command);
        }
    }
}
