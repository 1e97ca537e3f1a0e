/*
 * Supplies one two-column help row and the parser symbol it describes.
 */
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public interface ICustomHelp
    {
        Symbol HelpSymbol { get; }
        string FirstColumn { get; }
        string SecondColumn { get; }
    }
}
