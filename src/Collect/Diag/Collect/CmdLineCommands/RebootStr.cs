/*
 * Builds the command line that relaunches the program for a reboot. It starts with the
 * executable's path in the execution directory, quoted when that path contains spaces. Then come
 * the current command line and the sd-base, sd-log and sd-reboot arguments, in that order.
 */
using Diag.CmdLineCommands;
using System.Text;

namespace Diag.Collect.CmdLineCommands
{
    public class RebootStr
    {
        readonly Properties _properties;

        public RebootStr(Properties properties)
        {
            _properties = properties;
        }

        public string ExeWithNoQuotes(string exeName)
        {
            return System.IO.Path.Combine(_properties.ExecutionDir, exeName);
        }

        public string ExeWithArgs(string exeName, CmdLineSdReboot.StateType state)
        {
            // Args builds the same text as this method, without the executable prefix.
            var args = new StringBuilder(CmdLine.AddQuotesIfSpaces(ExeWithNoQuotes(exeName)));
            args.AppendDelimited(_properties.CmdLine.AsString, " ");
            foreach (var arg in ArgsList(state))
                args.AppendDelimited(arg, " ");

            return args.ToString();
        }

        public string Args(CmdLineSdReboot.StateType state)
        {
            var args = new StringBuilder();
            args.AppendDelimited(_properties.CmdLine.AsString, " ");
            foreach (var arg in ArgsList(state))
                args.AppendDelimited(arg, " ");

            return args.ToString();
        }

        System.Collections.Generic.List<string> ArgsList(CmdLineSdReboot.StateType state)
        {
            var args = new System.Collections.Generic.List<string>();

            AddSdBase(args);
            AddSdLog(args);

            AddSdReboot(args, state);

            return args;
        }

        void AddSdBase(System.Collections.Generic.List<string> args)
        {
            var sd = _properties.CmdLine.FindCommand<CmdLineStrArg>("sd-base");
            // sd-base is skipped when already present, because the current command line is carried
            // over whole.
            if (sd?.IsPresent ?? false)
                return;

            args.Add("sd-base " + CmdLine.AddQuotesIfSpaces(_properties.BaseDir));
        }

        void AddSdLog(System.Collections.Generic.List<string> args)
        {
            var sd = _properties.CmdLine.FindCommand<CmdLineStrArg>("sd-log");
            if (sd?.IsPresent ?? false)
                return;

            // sd-log is added only while the log file is being written.
            if (LogFile.Current.IsWriting)
                args.Add("sd-log log");
        }

        void AddSdReboot(System.Collections.Generic.List<string> args, CmdLineSdReboot.StateType state)
        {
            // For example, a DbFilename of "C:\data\run1.db" with pid 42 gives "sd-reboot --pid 42
            // --name run1 --state " followed by the state's name.
            var db = System.IO.Path.GetFileNameWithoutExtension(_properties.UserData.DbConfig.DbFilename);
            args.Add($"sd-reboot --pid {_properties.Pid} --name {db} --state {state}");
        }
    }
}
