/*
 * Registers a subcommand under its given name that takes one positional comma list of options to
 * skip, stored raw when the parser invokes it. IsOptionPresent splits and lowercases that list and
 * tests an OptionType name against it, either by exact match or by prefix.
 */
using System;
using System.CommandLine;
using System.Linq;

namespace Diag.CmdLineCommands
{
    public class CmdLineSdSkip : CmdLineCommand
    {
        public string FirstColumn { get { return "sd-skip <Options>"; } }
        public string SecondColumn { get { return "Comma delimited list of Options to skip"; } }

        public enum OptionType
        {
            AcceptEula = 0,
            TaskCollect = 1,
            TaskCollectSave = 2
        }

        public enum CheckType
        {
            Equal = 0,
            StartsWith = 1
        }

        public string Options { get; set; }

        public override string ValueAsString { get { return Options; } }

        public CmdLineSdSkip(string name) : base(name)
        {
        }

        public override void AddTo(RootCommand rootCommand)
        {
            var argument = new Argument<string>();

            var command = new Command(Name, "Skip the [Options]");
            command.Add(argument);

            command.SetHandler((arg1) =>
            {
                IsPresent = true;
                Options = arg1;
            }, argument);
            rootCommand.Add(command);

        }

        public bool IsOptionPresent(OptionType optionType, CheckType checkType)
        {
            // Options must have been parsed, since Split is called on it directly; empty entries
            // are dropped, but surrounding spaces are not trimmed.
            var optionTypesLower = Options.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries).Select((s) => { return s.ToLower(); }).ToList();
            string optionLower = optionType.ToString().ToLower();

            switch (checkType)
            {
                case CheckType.Equal:
                    return optionTypesLower.Any((p) => { return p == optionLower; });
                case CheckType.StartsWith:
                    // Prefix matching lets a shorter name cover longer ones: with Options
                    // "TaskCollectSave", checking TaskCollect gives true here but false under
                    // Equal.
                    return optionTypesLower.Any((p) => { return p.StartsWith(optionLower); });
                default:
                    return optionTypesLower.Any((p) => { return p == optionLower; });
            }
        }
    }
}
