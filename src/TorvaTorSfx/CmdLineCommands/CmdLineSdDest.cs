/*
 * Registers an sd-dest subcommand with --dir and --file options and, when the parser invokes it,
 * stores both values and marks itself present. It also exposes a custom two-column help row that
 * is tied to the command through HelpSymbol, which is only set once AddTo has run.
 */
using System;
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public sealed class CmdLineSdDest : CmdLineCommand, ICustomHelp
    {
        public Symbol HelpSymbol { get; set;}
        public string FirstColumn { get { return "sd-dest --dir <DIR> --file <FILE>"; } }
        public string SecondColumn { get { return "The directory or filename to save the output to" + Environment.NewLine +
                                    "\t\t<DIR> Directory" + Environment.NewLine + 
                                    "\t\t<FILE> File name"; }}
        public string Dir { get; set; }
        public string Filename { get; set; }

        public CmdLineSdDest(string name) : base(name)
        {
        }

        public override string ValueAsString { get; }

        public override void AddTo(RootCommand rootCommand)
        {
            // When --file is left out, the default factory supplies an empty string, so Filename
            // is not null after the handler runs; ExactlyOne still requires a value whenever the
            // option is written.
            var fileOption = new Option<string>("--file", () => { return string.Empty; });
            fileOption.Arity = ArgumentArity.ExactlyOne;

            var dirOption = new Option<string>("--dir", () => { return string.Empty; });
            dirOption.Arity = ArgumentArity.ExactlyOne;

            var command = new Command("sd-dest");
            command.Add(fileOption);
            command.Add(dirOption);
            HelpSymbol = command;

            command.SetHandler((fileArg, dirArg) =>
            {
                IsPresent = true;
                Dir = dirArg;
                Filename = fileArg;
            }, fileOption, dirOption);
            rootCommand.Add(command);
        }
    }
}
