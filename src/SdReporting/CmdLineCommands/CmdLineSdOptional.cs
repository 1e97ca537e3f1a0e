/*
 * Registers a subcommand carrying two comma-separated command lists, one to run and one not to
 * run. It answers whether a given CommandType appears in either list by case-insensitive
 * comparison with the enum name.
 */
using System.CommandLine;
using System.CommandLine.Binding;
using System.Linq;

namespace Diag.CmdLineCommands
{
    public class CmdLineSdOptional : CmdLineCommand
    {
        public string FirstColumn => "sd-optional --run <Commands> --notrun <Commands> ";

        public string SecondColumn => "Comma delimited list of Commands to run or not run";


        public string Run { get; set; }
        public string NotRun { get; set; }
        public override string ValueAsString => "Run: $" + this.Run + ", NotRun: " + this.NotRun;

        public CmdLineSdOptional(string name) : base(name)
        {
        }

        public override void AddTo(RootCommand rootCommand)
        {
            var run = new Argument<string>();
            var notRun = new Argument<string>();


            // Both values are positional: the first becomes Run, the second NotRun.
            var command = new Command(Name, "Run [Commands] or do not run [Commands]") { run, notRun };

            command.SetHandler((string arg1, string arg2) =>
            {
                this.IsPresent = true;
                this.Run = arg1;
                this.NotRun = arg2;
            }, run, notRun);
            
            rootCommand.Add(command);
        }

        public enum CommandType
        {
            GroupPolicy
        }

        public enum OptionalType
        {
            Run,
            NotRun
        }


        public bool IsCommandPresent(OptionalType optionalType, CommandType commandType)
        {
            switch (optionalType)
            {
                case OptionalType.Run:
                    return IsCommandPresent(Run, commandType);

                case OptionalType.NotRun:
                    return IsCommandPresent(NotRun, commandType);
            }

            // Reached only for an OptionalType value outside the two named members.
            return false;
        }

        /// <summary>
        /// Splits on commas, drops empty entries and lower-cases each, then compares them with the
        /// lower-cased enum name. For example, Run set to GroupPolicy,Other gives grouppolicy and
        /// other, so GroupPolicy matches. Entries are not trimmed, so a space after a comma keeps
        /// the next name from matching.
        /// </summary>
        private bool IsCommandPresent(string command, CommandType commandType)
        {
            var optionalCommands = command.Split(new[] {','},System.StringSplitOptions.RemoveEmptyEntries).Select(s => s.ToLower()).ToList();

            string commandTypeLower = commandType.ToString().ToLower();
            return optionalCommands.Any(p => p == commandTypeLower);
        }
    }
}
