/*
 * Adds a hidden subcommand, under the name it was created with, that takes a process id and a file
 * as two positional arguments. Invoking it sets IsPresent and stores the values in ProcessId and
 * ProcessName. CmdLineShared creates two of these, for sd-update and sd-updated.
 */
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    internal class CmdLineUpdate : CmdLineCommand
    {
        public override string ValueAsString { get; }
        public int ProcessId { get; set; }
        public string ProcessName { get; set; }
        public string Description { get; set; }

        public CmdLineUpdate(string name, string description) : base(name)
        {
            Description = description;
        }

        public override void AddTo(RootCommand rootCommand)
        {
            // Argument order matters: the id comes first and then the file, matching the handler's
            // arg1 and arg2.
            var idArg = new Argument<int>();
            var fileArg = new Argument<string>();
            var command = new Command(Name, $"Update the current executable from [ProcessId] [File]")
            {
                idArg,
                fileArg
            };

            command.IsHidden = true;
            command.SetHandler((arg1, arg2) =>
            {
                IsPresent = true;
                ProcessId = arg1;
                ProcessName = arg2;
            }, idArg, fileArg);

            rootCommand.Add(command);
        }
    }
}
