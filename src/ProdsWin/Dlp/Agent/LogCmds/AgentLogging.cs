/*
 * Builds the command list that turns DLP Agent debug logging on and later back off. Option values
 * read from the UI state become two SQL scripts in the private temp folder: one that sets every
 * option to its debug value and one that restores the prior state. Create then returns, in order,
 * a command that runs those scripts with the tools password, an agent shutdown, a cleanup command
 * and a restart of the edpa service.
 */
using System;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Dlp.Agent.LogUi;
using Diag.Collect.Win.LogCmds;
using SdStages = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StageType;
using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Diag.Collect.Win.Api;
using Diag.Lib;
using Diag.CmdLineCommands;
using Diag.Collect.Products.Win.Dlp.Agent.LogCmds;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogCmds
{
    class AgentLogging
    {
        private const string DlpAgentSetSettings = "DlpAgentSetSettings.sql";
        private const string DlpAgentResetSettings = "DlpAgentResetSettings.sql";
        internal const string DlpAgentServiceName = "edpa";

        /// <summary>
        /// Paths of the two scripts, filled by CreateSqlFiles; null when writing a script failed.
        /// </summary>
        private string _debugOnSqlFile;
        private string _debugOffSqlFile;

        private UserData _userData;
        private DlpAgentUiState _state;


        public AgentLogging(UserData userData,  DlpAgentUiState state)
        {
            _userData = userData;
            _state = state;
        }

        public List<ILogCmd> Create()
        {
            var ret = new List<ILogCmd>();
            // CreateSqlFiles must run before the SQL command is built, since it fills the two path
            // fields that command receives.
            var options = AgentLogOption.Create(_state);
            CreateSqlFiles(options);
            ret.Add(new ExecuteSqlOnAgentCmd(_debugOnSqlFile, _debugOffSqlFile, _state.ToolsPassword));
            ret.Add(new ShutdownAgentCmd(_state.ToolsPassword));
            ret.Add(new LoggingCleanupCmd());
            ret.Add(new Diag.Collect.Win.LogCmds.ServiceStartCmd(DlpAgentServiceName, SdStages.PostRebootWithEnableAndDisable, "Restart the DLP Agent"));
            return ret;
        }
        
        private void CreateSqlFiles(List<AgentLogOption> options)
        {
            var sbIsert = new StringBuilder();
            var sbDelete = new StringBuilder();
            foreach (var option in options)
            {
                // An empty current value is treated as a missing row, so enabling inserts it with
                // the debug value and disabling deletes it; otherwise enabling updates to the
                // debug value and disabling writes the old value back.
                if (string.IsNullOrEmpty(option.CurrentValue))
                {
                    sbIsert.AppendLine(SqlInsert(option.DebugValue, option.TableField, option.ValueType));
                    sbDelete.AppendLine(SqlDelete(option.TableField));
                }
                else
                {
                    sbIsert.AppendLine (SqlUpdate(option.DebugValue, option.TableField));
                    sbDelete.AppendLine(SqlUpdate(option.CurrentValue, option.TableField));
                }
            }

            _debugOnSqlFile = CreateFile(DlpAgentSetSettings, sbIsert);
            _debugOffSqlFile = CreateFile(DlpAgentResetSettings, sbDelete);
        }
        private string SqlUpdate(string value, string tableField)
        {
            // tableField must hold NAME.SETTING, e.g. "a.b" gives NAME="a" and SETTING="b";
            // without a dot s[1] throws, and text after a second dot is dropped.
            var s = tableField.Split('.');
            return $"Update CONFIGURATION set VALUE=\"{EscapeDoubleQuoted(value)}\" where NAME=\"{EscapeDoubleQuoted(s[0])}\" and SETTING=\"{EscapeDoubleQuoted(s[1])}\";";
        }
        private string SqlInsert(string value, string tableField, string type)
        {
            var s = tableField.Split('.');
            return $"INSERT INTO configuration VALUES('{EscapeSingleQuoted(s[0])}','{EscapeSingleQuoted(s[1])}','{EscapeSingleQuoted(type)}','{EscapeSingleQuoted(value)}');";
        }
        private string SqlDelete(string tableField)
        {
            var s = tableField.Split('.');
            return $"DELETE FROM configuration where NAME=\"{EscapeDoubleQuoted(s[0])}\" and SETTING=\"{EscapeDoubleQuoted(s[1])}\";";
        }

        /// <summary>
        /// Doubles embedded quotes, so a"b becomes a""b inside the double-quoted literal; null
        /// passes through as null.
        /// </summary>
        private static string EscapeDoubleQuoted(string text) => text?.Replace("\"", "\"\"");

        private static string EscapeSingleQuoted(string text) => text?.Replace("'", "''");

        private string CreateFile(string fileName, StringBuilder str)
        {
            try
            {
                var filePathName = Path.Combine(_userData.PrivateTemp.Dir, fileName);
                File.WriteAllText(filePathName, str.ToString());
                return filePathName;
            }
            catch (Exception)
            {
                // On any write failure the caller gets null instead of an exception.
                return null;
            }
        }
    }
}
