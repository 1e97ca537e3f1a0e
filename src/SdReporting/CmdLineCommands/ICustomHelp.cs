/*
 * Supplies one help entry for a command-line symbol as two text columns.
 */
using System.CommandLine;
using System.CommandLine.Parsing;
using Diag.Database;

namespace Diag.CmdLineCommands
{
    public interface ICustomHelp
    {
        Symbol HelpSymbol { get; }
        string FirstColumn { get; }
        string SecondColumn { get; }
    }
}
