/*
 * Registers a "log-only" subcommand on the root command. When the parser runs its handler, it
 * records that the subcommand was present, whether logging is to be enabled, and which short names
 * it applies to. AddTo must be called before parsing, and the properties hold values only after
 * the handler has run.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;

using Diag.CmdLineCommands;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Collect.CmdLineCommands
{
    public class CmdLineLogOnly: CmdLineCommand
    {
        public const string LogOnly = "log-only";

        public bool IsEnableLogging { get; set; }
        public List<string> ComponentShortNames { get; } = new List<string>();

        public CmdLineLogOnly() : base(LogOnly) { }

        public override void AddTo(RootCommand rootCommand)
        {
            var typeArgument = new Argument<string>(
                name: "type",
                description: "The type of operation, either enable or disable",
                getDefaultValue: () => "disable");

            var shortnamesOpt = new Option<string>(
                name: "--shortnames",
                description: "The shortnames in a comma delimited field with no spaces, unless within quotes",
                getDefaultValue: () => string.Empty);

            var command = new Command(LogOnly, "Enable or Disable product logging for the shortnames")
            {
                typeArgument,
                shortnamesOpt
            };

            command.SetHandler((string typeArg, string productsArg) =>
                {
                    IsPresent = true;
                    // Only the exact, case-sensitive text "enable" turns logging on; "Enable",
                    // "disable" or the default all leave it false.
                    IsEnableLogging = typeArg == "enable";

                    if (productsArg.IsNullOrEmpty()) return;

                    // Entries are trimmed but not filtered, so "a, b" gives "a" and "b", while
                    // "a,,b" also adds an empty name; a second run of the handler appends rather
                    // than replaces.
                    var productDetectors = productsArg.Split(',');
                    foreach (var productDetector in productDetectors)
                        ComponentShortNames.Add(productDetector.Trim());
                },
                typeArgument, shortnamesOpt);

            rootCommand.Add(command);
        }

        public override string ValueAsString { get; }
    }
}
