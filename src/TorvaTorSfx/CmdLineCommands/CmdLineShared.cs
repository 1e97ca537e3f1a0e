/*
 * Holds the full set of command objects the program knows, built once in a static list from the
 * name constants below, plus a factory for the launcher entry. Each entry is one shared static
 * instance, so any state it records is seen by every reader of the list.
 */
using System;
using System.Collections.Generic;

namespace Diag.CmdLineCommands
{
    public class CmdLineShared
    {
        /// <summary>
        /// The initializer can refer to constants declared further down because const values are
        /// fixed at compile time and are not assigned in declaration order.
        /// </summary>
        public static List<CmdLineCommand> Commands = new List<CmdLineCommand>()
        {
            new CmdLineStrArg(SdBase, "Dir", string.Empty, "The directory in which all files and directories will be created."),
            new CmdLineStrArg(SdProd, "Products", string.Empty, "A comma delimited list of product shortnames to collect data for if the product is detected.  If specified, then data is not collected for unlisted detected products."),
            new CmdLineSdDest(SdDest),
            new CmdLineSdExe(SdExe) { IsHidden = true },
            CreateSdLauncher(),
            new CmdLineStrArg(SdLog, "Type", SdLogArgLog, "Create a log file of Type: " + Environment.NewLine +
                                                        " \t\t'log' for logging after the certificate processing " + Environment.NewLine +
                                                        " \t\t'cert' to log the certificate processing and general logging" + Environment.NewLine +
                                                        "\t\t'sfx' to log the update and self extraction" + Environment.NewLine),
            new CmdLineSdLogging(SdLogging),
            new CmdLineStrArg(SdOpen, "File", string.Empty, "Open the file"),
            new CmdLineSdOptional(SdOptional),

            new CmdLineIsPresent(SdNoUp, "Do not check for an update"),
            new CmdLineSdSilent(SdSilent),
            new CmdLineSdReboot(SdReboot) { IsHidden = true },
            new CmdLineSdSkip(SdSkip),
            new CmdLineIsPresent(SdTeldebug, "DEV: Send DalreLin telemetry to the non-Prod server") { IsHidden = true },
            new CmdLineIsPresent(SdTestApp, "DEV: Run with the test app") { IsHidden = true },
            new CmdLineUpdate(SdUpdate, "DEV: Update the current executable from [ProcessId] [File]") { IsHidden = true },
            new CmdLineUpdate(SdUpdated, "DEV: This was updated from [ProcessId] [File].  After [ProcessId] has exited, delete [File] and path and do not check for updated version as current.") { IsHidden = true },
            new CmdLineIsPresent(SdUpdateOnly, "Update and then exit")
        };

        public const string SdBase = "sd-base";// Base directory in which all files and directories are created
        /// <summary>
        /// Must match the literal command name that CmdLineSdDest registers, since that class does
        /// not use the name passed in.
        /// </summary>
        public const string SdDest = "sd-dest";
        /// <summary>
        /// This is also the name CmdLineSdExe.GetFromCmdLine looks up, so it must match the entry
        /// registered here.
        /// </summary>
        public const string SdExe = "sd-exe";
        public const string SdLauncher = "sd-launcher";
        public const string SdLog = "sd-log"; // Indicates logging option
        /// <summary>
        /// Passed as the default value of the sd-log entry in the list.
        /// </summary>
        public const string SdLogArgLog = "log"; // Log after the certificate processing
        public const string SdLogArgCert = "cert"; // Log the certificate processing and general logging
        public const string SdLogArgSfx = "sfx"; // Log update and self extraction
        public const string SdNoUp = "sd-noup"; // Do not check for an update
        public const string SdOpen = "sd-open"; // Open the file
        public const string SdOptional = "sd-optional";
        public const string SdLogging = "sd-logging"; // Start product logging
        public const string SdProd = "sd-prod";// List of products to collect.  Do not collect products that are not listed.
        /// <summary>
        /// The same matching rule applies to CmdLineSdReboot and its literal "sd-reboot".
        /// </summary>
        public const string SdReboot = "sd-reboot";
        /// <summary>
        /// The silent command's name is the short "sd-s", matching the literal that CmdLineSdSilent
        /// registers.
        /// </summary>
        public const string SdSilent = "sd-s";
        public const string SdSkip = "sd-skip";
        public const string SdTeldebug = "sd-teldebug"; // Only for dev
        public const string SdTestApp = "sd-testapp"; // Only for dev
        public const string SdUpdate = "sd-update"; // Update the current executable from [ProcessId] [File]
        /// <summary>
        /// Shares CmdLineUpdate with sd-update, so both parse the same [ProcessId] [File] pair and
        /// differ only in name and description.
        /// </summary>
        public const string SdUpdated = "sd-updated";
        public const string SdUpdateOnly = "sd-update-only"; // Update and then exit

        /// <summary>
        /// Returns a new instance on each call, separate from the one the list creates through it.
        /// </summary>
        public static CmdLineStrArg CreateSdLauncher()
        {
            return new CmdLineStrArg(SdLauncher, "Launcher", string.Empty, "The executable that launched DalreLin.");
        }
    }
}
