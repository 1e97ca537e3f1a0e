/*
 * Registers an sd-logging subcommand that takes an optional positional list of product short names
 * and a --for minutes option, and stores both when the parser invokes it. The short names stay as
 * one raw string, and nothing here splits them.
 */
using System.CommandLine;

namespace Diag.CmdLineCommands
{
    public class CmdLineSdLogging : CmdLineCommand
    {
        public string FirstColumn { get { return "sd-logging <ProductShortName(s)> --for <Minutes>"; } }
        public string SecondColumn { get {return "Comma delimited list of product short names do product logging for if installed.  If no product short names, then all installed products will be done"; } }

        public override string ValueAsString { get; }
        public string ProductShortnames { get; set; }
        public int ForMinutes { get; set; }

        public CmdLineSdLogging(string name) : base(name)
        {
        }

        public override void AddTo(RootCommand rootCommand)
        {
            var shortnamesArgument = new Argument<string>();
            shortnamesArgument.Arity = ArgumentArity.ZeroOrOne;

            // Defaults to 5 when --for is absent, so "sd-logging abc,def" gives ProductShortnames
            // "abc,def" and ForMinutes 5, while adding "--for 10" gives 10.
            var minutesOption = new Option<int>("--for", () => { return 5; });
            minutesOption.Arity = ArgumentArity.ZeroOrOne;

            var command = new Command("sd-logging");
            command.Add(shortnamesArgument);
            command.Add(minutesOption);

            command.SetHandler((shortnamesArg, ForMinutesOption) =>
            {
                IsPresent = true;
                ProductShortnames = shortnamesArg;
                ForMinutes = ForMinutesOption;
            }, shortnamesArgument, minutesOption);
            rootCommand.Add(command);
        }
    }
}
