/*
 * Registers a "skip" subcommand whose handler marks it present and collects the comma-separated
 * short names given after it, so callers can read ComponentShortNames after parsing to know which
 * detections to leave out.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;

using Diag.CmdLineCommands;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Collect.CmdLineCommands
{
    public class CmdLineSkip: CmdLineCommand
    {
        public const string Skip = "skip";

        public List<string> ComponentShortNames { get; } = new List<string>();

        public CmdLineSkip() : base(Skip)
        { }

        public override void AddTo(RootCommand rootCommand)
        {
            // This is a positional argument rather than an option, so the names follow "skip"
            // directly; missing input defaults to empty, which leaves the list empty.
            var shortnamesOpt = new Argument<string>(
                name: "shortnames",
                description: "The shortnames in a comma delimited field with no spaces, unless within quotes",
                getDefaultValue: () => string.Empty);

            var command = new Command(Skip, "Skip detection of the listed shortnames")
            {
                shortnamesOpt
            };

            command.SetHandler((string shortNamesArg) =>
                {
                    IsPresent = true;
                    if (shortNamesArg.IsNullOrEmpty()) return;

                    // Each piece is trimmed, so "a, b" yields "a" and "b"; empty pieces are kept.
                    var productDetectors = shortNamesArg.Split(',');
                    foreach (var productDetector in productDetectors)
                        ComponentShortNames.Add(productDetector.Trim());
                },
                shortnamesOpt);

            rootCommand.Add(command);
        }

        public override string ValueAsString { get; }
    }
}
