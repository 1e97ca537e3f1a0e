/*
 * Registers an sd-optional subcommand that holds two comma lists, one of commands to run and one
 * of commands not to run, stored as raw strings when the parser invokes it. IsCommandPresent picks
 * a list by OptionalType and tests it case-insensitively against a CommandType name.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.Linq;

namespace Diag.CmdLineCommands
{
    public class CmdLineSdOptional : CmdLineCommand
    {
        public string FirstColumn { get { return "sd-optional --run <Commands> --notrun <Commands> "; } }
        public string SecondColumn { get { return "Comma delimited list of Commands to run or not run"; } }

        public enum OptionalType
        {
            Run = 0,
            NotRun = 1
        }

        public enum CommandType
        {
            GroupPolicy = 0
        }

        public string Run { get; set; }
        public string NotRun { get; set; }

        public override string ValueAsString
        {
            get
            {
                return "Run: $" + Run + ", NotRun: " + NotRun;
            }
        }

        public CmdLineSdOptional(string name) : base(name)
        {
        }

        public override void AddTo(RootCommand rootCommand)
        {
            // Both values are positional and each takes exactly one token by default: first the
            // run list, then the not-run list.
            var runArgument = new Argument<string>();
            var notrunArgument = new Argument<string>();

            var command = new Command(Name, "Run [Commands] or do not run [Commands]");
            command.Add(runArgument);
            command.Add(notrunArgument);

            command.SetHandler((arg1, arg2) =>
            {
                IsPresent = true;
                Run = arg1;
                NotRun = arg2;
            }, runArgument, notrunArgument);
            rootCommand.Add(command);
        }

        public bool IsCommandPresent(OptionalType optionalType, CommandType commandType)
        {
            switch (optionalType)
            {
                case OptionalType.Run:
                    return IsCommandPresent(Run, commandType);
                case OptionalType.NotRun:
                    return IsCommandPresent(NotRun, commandType);
                // Any value outside the two enum members reads as not present.
                default:
                    return false;
            }
        }

        private bool IsCommandPresent(string command, CommandType commandType)
        {
            // The chosen list must have been parsed, since Split is called on it directly. Empty
            // entries are dropped but spaces are kept, so "GroupPolicy,foo" yields "grouppolicy"
            // and matches, while "foo, GroupPolicy" yields " grouppolicy" and does not.
            List<string> optionalTypesLower = command.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select((s) => { return s.ToLower(); }).ToList();
            string commandTypeLower = commandType.ToString().ToLower();

            return optionalTypesLower.Any((p) => { return p == commandTypeLower; });
        }
    }
}
