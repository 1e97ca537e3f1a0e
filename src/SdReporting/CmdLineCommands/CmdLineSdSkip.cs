/*
 * Adds the sd-skip subcommand, which takes one string argument that is kept in Options. Callers
 * can then ask whether a named step appears in that comma-separated list. IsOptionPresent compares
 * lowercased enum names against the lowercased list entries, either exactly or by prefix.
 */
using System;
using System.CommandLine;
using System.Linq;

namespace Diag.CmdLineCommands
{
    public class CmdLineSdSkip : CmdLineCommand
    {
        public enum OptionType
        {
            AcceptEula,
            TaskCollect,
            TaskCollectSave,
            ScanView,
            PreCheck,
            Reboot,
        }

        public enum CheckType
        {
            Equal,
            StartsWith,
            // Named by the wizard steps; IsOptionPresent matches them as Equal.
            OrgSupport,
            A,
            First,
        }

        public string FirstColumn => "sd-skip <Options>";

        public string SecondColumn => $"Comma delimited list of Options to skip";

        public string Options { get; set; }

        public override string ValueAsString => Options;

        public CmdLineSdSkip(string name) : base(name)
        {
        }

        public override void AddTo(RootCommand rootCommand)
        {
            // A single positional argument holds the raw comma-separated list, which is stored in
            // Options as given.
            var valueArg = new Argument<string>();

            var command = new Command(Name, "Skip the [Options]");
            command.Add(valueArg);

            command.SetHandler(arg1 =>
            {
                IsPresent = true;

                Options = arg1;
            }, valueArg);

            rootCommand.Add(command);
        }

        public bool IsOptionPresent(OptionType optionType, CheckType checkType)
        {
            var optionLower = optionType.ToString().ToLower();

            // Empty entries from doubled or trailing commas are dropped; for example,
            // "Reboot,,PreCheck," yields reboot and precheck.
            var optionList = Options.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.ToLower())
                                    .ToList();
            switch (checkType)
            {
            case CheckType.Equal:
                return optionList.Any(p => p == optionLower);

            // This case matches entries that begin with the option name. With Options
            // "TaskCollectSave", TaskCollect is found by StartsWith but not by Equal.
            case CheckType.StartsWith:
                return optionList.Any(p => p.StartsWith(optionLower));

            default:
                return optionList.Any(p => p == optionLower);
            }
        }
    }
}
