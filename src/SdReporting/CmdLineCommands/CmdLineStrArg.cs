/*
 * Fixes the generic CmdLineCommand base to string values, passing the switch name, argument label,
 * default and description straight through.
 */
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public class CmdLineStrArg : CmdLineCommand<string>
    {
        public CmdLineStrArg(string name, string argumentName, string defaultValue, string description)
            : base(name, argumentName, defaultValue, description)
        {
        }
    }
}
