/*
 * Registers an sd-exe subcommand carrying a --nosigcheck flag, and records presence and the flag
 * value when it is invoked. GetFromCmdLine looks the parsed instance up by name and falls back to
 * a fresh unparsed instance, so callers get an object either way.
 */
using System;
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public sealed class CmdLineSdExe : CmdLineCommand
    {
        public override string ValueAsString { get; }
        public bool NoSigCheck { get; set; }

        public CmdLineSdExe(string name) : base(name)
        {
        }

        public override void AddTo(RootCommand rootCommand)
        {
            var option = new Option<bool>("--nosigcheck", () => { return false; });
            // ZeroOrOne lets a bare --nosigcheck mean true, while "--nosigcheck false" turns it
            // off explicitly; when the option is absent the default is false.
            option.Arity = ArgumentArity.ZeroOrOne;

            var command = new Command("sd-exe");
            command.Add(option);

            command.SetHandler((nosigcheck) =>
            {
                IsPresent = true;
                NoSigCheck = nosigcheck;
            }, option);
            rootCommand.Add(command);
        }

        public static CmdLineSdExe GetFromCmdLine(CmdLine cmdLine)
        {
            try
            {
                return cmdLine.FindCommand<CmdLineSdExe>(CmdLineShared.SdExe);
            }
            catch (Exception)
            {
                // If an exception is thrown it means no CmdLineSdExe was found.  
                return new CmdLineSdExe(CmdLineShared.SdExe);
            }
        }

    }
}
