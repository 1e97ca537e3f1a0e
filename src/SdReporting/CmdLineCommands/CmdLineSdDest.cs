/*
 * Registers an sd-dest subcommand whose --dir and --file options give an output location, stores
 * them in Dir and Filename when it is invoked, and supplies its own two-column help text, with
 * HelpSymbol pointing at the created command.
 */
using System;
using System.CommandLine;
using System.CommandLine.Binding;
using System.IO;

namespace Diag.CmdLineCommands
{
    public sealed class CmdLineSdDest : CmdLineCommand, ICustomHelp
    {
        public Symbol HelpSymbol { set; get; }
        public string FirstColumn => "sd-dest --dir <DIR> --file <FILE>";

        public string SecondColumn =>
            "The directory or filename to save the output to" + Environment.NewLine +
            "\t\t<DIR> Directory" + Environment.NewLine +
            "\t\t<FILE> File name";

        public string Dir { get; set; }
        public string Filename { get; set; }

        public CmdLineSdDest(string name) : base(name)
        {
        }

        public override string ValueAsString { get; }

        public override void AddTo(RootCommand rootCommand)
        {
            // Both options default to empty strings when left out; when given, each needs exactly
            // one value.
            var fileOption = new Option<string>("--file", () => string.Empty) { Arity = ArgumentArity.ExactlyOne };
            
            var dirOption = new Option<string>("--dir", () => string.Empty) { Arity = ArgumentArity.ExactlyOne };


            // The subcommand is always named sd-dest, whatever name the constructor received.
            var command = new Command("sd-dest") { fileOption, dirOption };
            HelpSymbol = command;
            
            command.SetHandler(
                (string fileArg, string dirArg) =>
                {
                    IsPresent = true;
                    Dir = dirArg;
                    Filename = fileArg;
                }, fileOption, dirOption);

            rootCommand.Add(command);
        }
    }
}
