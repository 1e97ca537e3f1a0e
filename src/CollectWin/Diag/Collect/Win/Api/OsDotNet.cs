/*
 * Records installed .NET versions from two sources: the .NET Framework 4.x registry key and the
 * output of "dotnet --list-runtimes". Each version found becomes a WinDotNetCache row with a
 * derived major version and is also added to _versions. After both sources are read, OnExecute
 * stores the highest version in OsInfo.Current.DotNetMax and the last listed one in
 * OsInfo.Current.DotNet.
 */
using System.Collections.Generic;
using Diag.Collect.Win.Api.Registry;
using Diag.CmdLineCommands;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using System.Linq;
using System;

namespace Diag.Collect.Win.Api
{
    public class OsDotNet : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting .Net Information";

        /// <summary>
        /// Filled by OnExecute and ReadOutput during one run; System.Version compares component by
        /// component, so Max picks 8.0.1 over 4.8.04084.
        /// </summary>
        List<Version> _versions = new List<Version>();

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                using (var regKey = new RegKey(OsRedirection.IsWin64Normal,
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full").Open())
                {
                    // When the Framework key is absent, only the runtimes found by CoreInfo are
                    // recorded.
                    if (regKey.IsValid)
                    {
                        var dotNet = new WinDotNetCache
                        {
                            Type = "Microsoft.Net.Framework",
                            Version = regKey.GetValueAsString("Version"),
                            Release = regKey.GetValueAsInt("Release")
                        };
                        _versions.Add(new Version(dotNet.Version));
                        SetDotNetMajorVersion(dotNet);

                        Enqueue(dotNet, message);
                    }
                }
                CoreInfo(message);
                OsInfo.Current.DotNetMax = _versions.Max().ToString();
                // The loop leaves DotNet at the last version in the list, overwriting the values
                // ReadOutput set line by line.
                foreach (var v in _versions)
                    OsInfo.Current.DotNet = v.ToString();

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName());
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        void SetDotNetMajorVersion(WinDotNetCache dotNet)
        {
            var majorVersion = MajorVersion(dotNet.Version);
            if (majorVersion.IsNullOrEmpty()) return;
            dotNet.MajorVersion = majorVersion;
            // Parsing with the invariant culture reads "4.8" as 4.8 even where the current culture
            // uses a comma as the decimal separator.
            dotNet.MajorVersionAsFloat = float.Parse(dotNet.MajorVersion, System.Globalization.CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Example: "4.8.04084" gives "4.8" and "6" gives "6.0"; the result is then parsed as a
        /// float with the invariant culture.
        /// </summary>
        string MajorVersion(string version)
        {
            var splitRet = version.Split('.');
            if (splitRet.Length == 1) return splitRet[0] + ".0";
            if (splitRet.Length > 1) return splitRet[0] + "." + splitRet[1];
            return string.Empty;
        }

        static readonly List<DotNetVersion> _LateVersions = new List<DotNetVersion>
        {
            new DotNetVersion(394748, "4.6.2"),
            new DotNetVersion(394802, "4.6.2"),
            new DotNetVersion(394806, "4.6.2"),
            new DotNetVersion(460798, "4.7"),
            new DotNetVersion(460805, "4.7"),
            new DotNetVersion(461308, "4.7.1"),
            new DotNetVersion(461310, "4.7.1"),
            new DotNetVersion(461808, "4.7.2"),
            new DotNetVersion(461814, "4.7.2"),
            new DotNetVersion(528040, "4.8"),
            new DotNetVersion(528049, "4.8"),
            new DotNetVersion(528372, "4.8"),
            new DotNetVersion(528449, "4.8")
        };

        /// <summary>
        /// Pairs a registry Release number with the Framework version text it corresponds to.
        /// </summary>
        class DotNetVersion
        {
            public uint RegValue { get; private set; }
            public string Version { get; private set; }

            public DotNetVersion(uint regValue, string version)
            {
                RegValue = regValue;
                Version = version;
            }
        }

        private void CoreInfo(Message message)
        {
            const string cmd = @"dotnet --list-runtimes";
            var cmdLineNoDebugPause = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);

            var path = System.IO.Path.Combine(Environment.SystemDirectory, "cmd.exe");
            var processInput = ProcessInput.CreateCollectProcess(path, $@"/c {cmd}", cmdLineNoDebugPause);
            using (Execute execute = new Execute(processInput))
            {
                ProcessOutput processOutput;
                // When TryRun returns false the output is not parsed and no runtimes are added.
                var ret = execute.TryRun(message, out processOutput);
                if (!ret) return;
                ReadOutput(processOutput, message);
            }
        }

        private void ReadOutput(ProcessOutput processOutput, Message message)
        {
            var stdOut = processOutput.StandardOutput.ToString();
            using (var sr = new System.IO.StringReader(stdOut))
            {
                while (true)
                {
                    var line = sr.ReadLine();
                    if (line == null) return;
                    // Lines look like "Microsoft.NETCore.App 8.0.1 [path]", so token 0 is the
                    // runtime name and token 1 its version; blank lines are skipped.
                    var result = line.SplitOnWhitespace(StringSplitOptions.RemoveEmptyEntries);
                    if (result.Length == 0) continue;
                    var dotNet = new WinDotNetCache
                    {
                        Type = result[0],
                        Version = result[1]
                    };
                    // Text after '-' or '+' is removed before building a Version, so
                    // "8.0.0-preview.1" becomes 8.0.0, while the queued row keeps the full text.
                    _versions.Add(new Version(dotNet.Version.Split('-', '+')[0]));
                    SetDotNetMajorVersion(dotNet);
                    Enqueue(dotNet, message);
                    OsInfo.Current.DotNet = result[1];
                }
            }
        }
    }
}
