/*
 * Registers an sd-logging subcommand taking an optional product short-name list and a --for
 * duration in minutes. When the subcommand is invoked, it stores both values and sets IsPresent.
 */
using System.CommandLine;
using System.CommandLine.Binding;

namespace Diag.CmdLineCommands
{
    public class CmdLineSdLogging : CmdLineCommand
    {
        public string FirstColumn => "sd-logging <ProductShortName(s)> --for <Minutes>";

        public string SecondColumn =>
            "Comma delimited list of product short names do product logging for if installed.  If no product short names, then all installed products will be done";

        public override string ValueAsString { get; }
        public string ProductShortnames { get; set; }
        /// <summary>
        /// Set from --for, or 5 when the option is left out; stays 0 if the subcommand never runs.
        /// </summary>
        public int ForMinutes { get; set; }

        public CmdLineSdLogging(string name) : base(name)
        {
        }

        public override void AddTo(RootCommand rootCommand)
        {
            // Zero-or-one arity lets sd-logging be given with no short names at all.
            var shortnames = new Argument<string>() { Arity = ArgumentArity.ZeroOrOne};
            var forMinutes
                = new Option<int>("--for", () => 5) { Arity = ArgumentArity.ZeroOrOne };

            var command = new Command("sd-logging") { shortnames, forMinutes };

            command.SetHandler(
                (string shortnamesArg, int ForMinutesOption) =>
                {
                    this.IsPresent = true;
                    this.ProductShortnames = shortnamesArg;
                    this.ForMinutes = ForMinutesOption;
                }, shortnames, forMinutes);
            rootCommand.Add(command);
        }
    }
}
