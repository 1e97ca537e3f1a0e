/*
 * Decides whether telemetry debugging is on. It returns true when the command line carries
 * sd-teldebug, or when an environment variable named teldebug exists, in any letter case and with
 * any value, at user, machine or process scope, checked in that order.
 */
using System;
using System.Collections;
using Diag.CmdLineCommands;

namespace Diag.Telemetry
{
    public class NonProdTelemetry
    {
        public static bool IsTelDebug(CmdLine cmdLine)
        {
            if (ChkCmdLine(cmdLine))
                return true;

            if (ChkEnvVariable())
                return true;

            return false;
        }

        private static bool ChkCmdLine(CmdLine cmdLine)
        {
            var x = cmdLine.FindCommand<CmdLineIsPresent>("sd-teldebug");
            return x?.IsPresent ?? false;
        }

        private static bool ChkEnvVariable()
        {
            if (ChkEnvVariable(EnvironmentVariableTarget.User))
                return true;
            if (ChkEnvVariable(EnvironmentVariableTarget.Machine))
                return true;
            if (ChkEnvVariable(EnvironmentVariableTarget.Process))
                return true;

            return false;
        }

        private static bool ChkEnvVariable(EnvironmentVariableTarget target)
        {
            try
            {
                // Variables are scanned rather than looked up so the name matches
                // case-insensitively. Any failure to read a scope, such as an access error, counts
                // as not set.
                foreach (DictionaryEntry variable in Environment.GetEnvironmentVariables(target))
                {
                    if (variable.Key.ToString().Equals("teldebug" , StringComparison.OrdinalIgnoreCase) )
                        return true;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }
    }
}
