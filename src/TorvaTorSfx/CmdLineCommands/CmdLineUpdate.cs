/*
 * Registers a subcommand under its given name that takes a process id and a file name as
 * positional arguments, and records both, along with presence, when the parser invokes it.
 */
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    /// <summary>
    /// The class has no access modifier, so it is internal to its assembly.
    /// </summary>
    class CmdLineUpdate : CmdLineCommand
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
            var pidArgument = new Argument<int>();
            var nameArgument = new Argument<string>();

            var command = new Command(Name, "Update the current executable from [ProcessId] [File]");
            command.Add(pidArgument);
            command.Add(nameArgument);
            // The command is hidden here regardless of the IsHidden value set on the instance.
            command.IsHidden = true;

            command.SetHandler((arg1, arg2) =>
            {
                IsPresent = true;
                ProcessId = arg1;
                ProcessName = arg2;
            }, pidArgument, nameArgument);
            rootCommand.Add(command);

        }


    }
}
