/*
 * Specializes the generic command to string values, passing every constructor argument through
 * unchanged.
 */
namespace Diag.CmdLineCommands
{
    public class CmdLineStrArg : CmdLineCommand<string>
    {
        public CmdLineStrArg(string name, string argumentName, string defaultValue, string description) : base(name, argumentName, defaultValue, description)
        {
        }
    }
}
