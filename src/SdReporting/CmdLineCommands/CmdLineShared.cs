/*
 * Keeps the sd- command-line vocabulary in one place: a string constant for every switch name, the
 * Commands list that creates one command object per name, and a table of the internal sandbox
 * switches with how many values each takes. FindSandboxSwitch looks up an argument in that table
 * without regard to case. ValidateSandboxSwitches cross-checks the table against Commands, by name
 * and by the kind of command object, so the two lists can be kept in step. Commands is a static,
 * mutable list built once when the type is initialized, and CreateSdLauncher supplies its
 * sd-launcher entry.
 */
using System;
using System.Collections.Generic;

namespace Diag.CmdLineCommands
{
    public class CmdLineShared
    {
        public const string SdBase = "sd-base";
        public const string SdDest = "sd-dest";
        public const string SdExe = "sd-exe";
        public const string SdLauncher = "sd-launcher";
        public const string SdLog = "sd-log";
        public const string SdLogArgLog = "log";
        public const string SdLogArgCert = "cert";
        public const string SdLogArgSfx = "sfx";
        public const string SdNoUp = "sd-noup";
        public const string SdOpen = "sd-open";
        public const string SdOptional = "sd-optional";
        public const string SdLogging = "sd-logging";
        public const string SdProd = "sd-prod";
        public const string SdReboot = "sd-reboot";
        public const string SdSilent = "sd-s";
        public const string SdSkip = "sd-skip";
        public const string SdTeldebug = "sd-teldebug";
        public const string SdTestApp = "sd-testapp";
        public const string SdUpdate = "sd-update";
        public const string SdUpdated = "sd-updated";
        public const string SdUpdateOnly = "sd-update-only";
        public const string SdInner = "sd-inner";
        public const string SdBrokerPipe = "sd-broker-pipe";
        public const string SdAcTemp = "sd-ac-temp";
        public const string SdOuterPid = "sd-outer-pid";
        public const string SdNoSandbox = "sd-no-sandbox";
        public const string SdSandboxSelfTest = "sd-sandbox-selftest";
        public const string SdSandboxCleanup = "sd-sandbox-cleanup";
        public const string SdSandboxGrantAppDir = "sd-sandbox-grant-appdir";
        /// <summary>
        /// Unlike the sd- names, this double-dash form has no entry in Commands.
        /// </summary>
        public const string NoSandboxSwitch = "--no-sandbox";

        // Describes a sandbox switch along with the number of values it takes.
        public sealed class SandboxSwitch
        {
            public SandboxSwitch(string name, int valueCount)
            {
                Name = name;
                ValueCount = valueCount;
            }

            public string Name { get; }
            public int ValueCount { get; }
        }

        /// <summary>
        /// The field holds a read-only view, so entries cannot be added or removed through it.
        /// ValueCount is 0 for flags and 1 for switches followed by one value, such as
        /// sd-broker-pipe &lt;Name&gt;.
        /// </summary>
        public static readonly IList<SandboxSwitch> SandboxSwitches = new List<SandboxSwitch>
        {
            new SandboxSwitch(SdInner, 0),
            new SandboxSwitch(SdBrokerPipe, 1),
            new SandboxSwitch(SdAcTemp, 1),
            new SandboxSwitch(SdOuterPid, 1),
            new SandboxSwitch(SdSandboxSelfTest, 0),
            new SandboxSwitch(SdSandboxCleanup, 0),
            new SandboxSwitch(SdSandboxGrantAppDir, 0),
            new SandboxSwitch(SdNoSandbox, 0),
            new SandboxSwitch(NoSandboxSwitch, 0),
        }.AsReadOnly();

        // Returns the SandboxSwitch entry whose name equals the argument (ignoring case) or null,
        // if the argument is not a sandbox switch.
        public static SandboxSwitch FindSandboxSwitch(string arg)
        {
            if (string.IsNullOrEmpty(arg))
            {
                return null;
            }

            foreach (var entry in SandboxSwitches)
            {
                // The comparison is ordinal and case-insensitive, so "SD-INNER" and "--No-Sandbox"
                // both match.
                if (string.Equals(arg, entry.Name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }

            return null;
        }

        // Verifies that the SandboxSwitches table agrees with the commands that are defined for
        // these switches. Returns a, possibly empty, list of problems.
        public static IList<string> ValidateSandboxSwitches()
        {
            var problems = new List<string>();

            foreach (var entry in SandboxSwitches)
            {
                // Without this skip, every run would report --no-sandbox as unregistered, because
                // Commands holds no object with that name.
                if (entry.Name == NoSandboxSwitch)
                {
                    continue;
                }

                // The lookup uses an exact, case-sensitive Name. A missing entry is reported and
                // its arity check is skipped.
                var command = Commands.Find(c => c.Name == entry.Name);
                if (command == null)
                {
                    problems.Add($"'{entry.Name}' is in SandboxSwitches but is not registered in Commands.");
                    continue;
                }

                // Arity is inferred from the object's type: a CmdLineIsPresent flag takes no
                // value, and every other command kind counts as one. For example, sd-ac-temp is a
                // CmdLineStrArg, so its table count must be 1.
                var arity = command is CmdLineIsPresent ? 0 : 1;
                if (arity != entry.ValueCount)
                {
                    problems.Add($"'{entry.Name}' is registered as taking {arity} value(s) but SandboxSwitches says " +
                                 $"{entry.ValueCount}.");
                }
            }

            // An empty list means the table and Commands agree; the method reports problems rather
            // than throwing.
            return problems;
        }

        /// <summary>
        /// Builds a string option named sd-launcher whose value defaults to empty; Commands calls
        /// it for its own entry.
        /// </summary>
        public static CmdLineStrArg CreateSdLauncher()
        {
            return new CmdLineStrArg(SdLauncher, "Launcher", string.Empty, "The executable that launched DalreLin.");
        }

        /// <summary>
        /// Handlers write parsed values and IsPresent onto these same instances, so the parse
        /// results are reachable through this static list. The hidden entries are the internal and
        /// development switches. sd-log's value defaults to "log" when no Type is given.
        /// </summary>
        public static List<CmdLineCommand> Commands = new List<CmdLineCommand>
        {
            new CmdLineStrArg(SdBase, "Dir", string.Empty,
                              $"The directory in which all files and directories will be created."),
            new CmdLineStrArg(SdProd, "Products", string.Empty,
                              $"A comma delimited list of product shortnames to collect data for if the product is detected.  " +
                              $"If specified, then data is not collected for unlisted detected products."),
            new CmdLineSdDest(SdDest),
            new CmdLineSdExe(SdExe) { IsHidden = true },
            CreateSdLauncher(),
            new CmdLineStrArg(SdLog, "Type", SdLogArgLog, $"Create a log file of Type: {Environment.NewLine}" +
                              $" \t\t'{SdLogArgLog}' for logging after the certificate processing {Environment.NewLine}" +
                              $" \t\t'{SdLogArgCert}' to log the certificate processing and general logging{Environment.NewLine}" +
                              $"\t\t'{SdLogArgSfx}' to log the update and self extraction{Environment.NewLine}"),
            new CmdLineSdLogging(SdLogging),
            new CmdLineStrArg(SdOpen, "File", string.Empty, $"Open the file"),
            new CmdLineSdOptional(SdOptional),
            new CmdLineIsPresent(SdNoUp, "Do not check for an update"),
            new CmdLineSdSilent(SdSilent), //There are subordinate commands but nothing before
            new CmdLineSdReboot(SdReboot) { IsHidden = true }, //There are subordinate commands but nothing before
            new CmdLineSdSkip(SdSkip),
            new CmdLineIsPresent(SdTeldebug, "DEV: Send DalreLin telemetry to the non-Prod server") { IsHidden = true },
            new CmdLineIsPresent(SdTestApp, "DEV: Run with the test app") { IsHidden = true },
            new CmdLineUpdate(SdUpdate, "DEV: Update the current executable from [ProcessId] [File]")
            { IsHidden = true },
            new CmdLineUpdate(SdUpdated, "DEV: This was updated from [ProcessId] [File].  After [ProcessId] has exited, " +
                              $"delete [File] and path and do not check for updated version as current.")
            { IsHidden = true },
            new CmdLineIsPresent(SdUpdateOnly, "Update and then exit"),
            new CmdLineIsPresent(SdInner, "DEV: Internal - marks the sandboxed inner process") { IsHidden = true },
            new CmdLineStrArg(SdBrokerPipe, "Name", string.Empty, "DEV: Internal - broker pipe name") { IsHidden = true },
            new CmdLineStrArg(SdAcTemp, "Dir", string.Empty, "DEV: Internal - AppContainer temp directory") { IsHidden = true },
            new CmdLineStrArg(SdOuterPid, "Pid", string.Empty, "DEV: Internal - outer process id to monitor") { IsHidden = true },
            new CmdLineIsPresent(SdNoSandbox, "Run the Viewer without the AppContainer sandbox") { IsHidden = true },
            new CmdLineIsPresent(SdSandboxSelfTest, "DEV: Verify the sandbox boundaries and exit") { IsHidden = true },
            new CmdLineIsPresent(SdSandboxCleanup, "Remove the sandbox container profile and working data, then exit")
            { IsHidden = true },
            new CmdLineIsPresent(SdSandboxGrantAppDir,
                                 "DEV: Allow the sandbox to be granted read access to an application directory " +
                                 "outside a known install root") { IsHidden = true },
        };
    }
}
