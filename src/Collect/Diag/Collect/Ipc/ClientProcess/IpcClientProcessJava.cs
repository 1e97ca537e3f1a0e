/*
 * Supplies the executable and arguments for launching the Java IPC client. These are the Java path
 * from the JDBC settings, then a classpath made of the configured jars plus IpcClient.jar from the
 * execution directory, followed by any dOptions and the main class. SetJava must be called before
 * either property is read.
 */
using System;
using System.IO;
using System.Text;

using Diag.Collect.Ipc.Jdbc;

namespace Diag.Collect.Ipc.ClientProcess
{
    internal sealed class IpcClientProcessJava : IpcClientProcess
    {
        JdbcSettingsDotNet _JdbcSettingsDotNet;
        private const string MainClass = "com.Alvovio.DalreLin.IpcClient.Main";

        protected override string ClientFileName
        {
            get
            {
                // On Windows, detected by the backslash separator, the path is double-quoted so
                // spaces survive.
                return Path.DirectorySeparatorChar == '\\' ? $"\"{_JdbcSettingsDotNet.Java}\"" : _JdbcSettingsDotNet.Java;
            }
        }

        protected override string ClientArguments
        {
            get
            {
                return $"{GetCp} {MainClass}";
            }
        }

        private string GetCp
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendLine($"_JdbcSettingsDotNet.Jars: {_JdbcSettingsDotNet.Jars}");
                var path = Properties.Current.ExecutionDir;
                sb.AppendLine($"path: {path}");
                // An empty execution directory throws, since IpcClient.jar is located there.
                if (string.IsNullOrEmpty(path)) throw new ArgumentNullException();

                var jar = System.IO.Path.Combine(path, $"IpcClient.jar");
                sb.AppendLine($"jar: {jar}");

                // Windows joins with ';' inside double quotes, other systems with ':' inside
                // single quotes; e.g. jars "a.jar" and directory /opt/x give
                // 'a.jar:/opt/x/IpcClient.jar'.
                var jars = string.IsNullOrEmpty(_JdbcSettingsDotNet.Jars)
                    ? Path.DirectorySeparatorChar == '\\'
                        ? $"\"{jar}\""
                        : $"{jar}"
                    : Path.DirectorySeparatorChar == '\\'
                        ? $"\"{_JdbcSettingsDotNet.Jars};{jar}\""
                        : $"'{_JdbcSettingsDotNet.Jars}:{jar}'";

                sb.AppendLine($"jar: {jar}");
                var cp = new StringBuilder($"-cp {jars}");
                var dOptions = _JdbcSettingsDotNet.GetDOptionsAsString;
                sb.AppendLine($"dOptions: {dOptions}");
                if (dOptions.Length > 0) cp.AppendDelimited(dOptions, " ");

                sb.AppendLine($"GetCp: {cp}");

                // Each computed piece is written to the log file before the classpath is returned.
                LogFile.Current.Write(sb.ToString());
                return cp.ToString();
            }
        }

        internal void SetJava(JdbcSettingsDotNet jdbcSettingsDotNet)
        {
            _JdbcSettingsDotNet = jdbcSettingsDotNet;
        }
    }
}
