using System.CommandLine;
using System.CommandLine.Invocation;

namespace Diag.CmdLineCommands
{
    /// <summary>
    /// Flag command with no value; ValueAsString gives "true" or "false".
    /// </summary>
    public class CmdLineIsPresent : CmdLineCommand
    {
        public string Description { get; set; }

        public override string ValueAsString
        {
            get { return IsPresent ? "true" : "false"; }
        }

        public CmdLineIsPresent(string name, string description) :
            base(name)
        {
            Description = description;
        }

        /// <summary>
        /// A flag takes no value, so it is passed on as its name alone, and left out when absent.
        /// </summary>
        public override string[] AsArgs()
        {
            return IsPresent ? new[] { Name } : new string[0];
        }

        public override void AddTo(RootCommand rootCommand)
        {
            var command = new Command(Name, Description) { IsHidden = IsHidden };
            command.SetHandler(
                
                (InvocationContext valueArg) =>
                {
                    IsPresent = true;
                });

            rootCommand.Add(command);
        }
    }
}
