/*
 * Models a switch that takes no value, registered as a subcommand of the root command. When the
 * parser invokes it, the handler marks it present, and ValueAsString and AsArgs then report that
 * state as "true"/"false" text or as the bare name to pass on.
 */
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public class CmdLineIsPresent : CmdLineCommand
    {
        public string Description { get; set; }

        public override string ValueAsString
        {
            get
            {
                if (!IsPresent)
                {
                    return "false";
                }
                return "true";
            }
        }

        public CmdLineIsPresent(string name, string description) : base(name)
        {
            Description = description;
        }

        // A flag takes no value, so it is passed on as its name alone, and left out when absent.
        public override string[] AsArgs()
        {
            return IsPresent ? new[] { Name } : new string[0];
        }

        public override void AddTo(RootCommand rootCommand)
        {
            var command = new Command(Name, Description);
            // Hidden commands still parse; they are only left out of the generated help.
            command.IsHidden = IsHidden;

            command.SetHandler((valueArg) =>
            {
                IsPresent = true;
            });

            rootCommand.Add(command);
        }
    }
}
