/*
 * Holds the connection and query settings that are serialized to JSON for the client.
 * JdbcSettingsDotNet wraps them together with the Java, Jars and -D option values. The ToString
 * forms report only whether a password is set, while the ToStringWithPassword forms print it. The
 * Clone overloads copy a settings object with a new password and, optionally, a new username.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using DynamicData.Binding;

namespace Diag.Collect.Ipc.Jdbc
{
    public class JdbcSettingsDotNet
    {
        public string Java;
        public string Jars;
        public List<string> DOptions;
        public JdbcSettings JdbcSettings;

        /// <summary>
        /// Prefixes each entry with -D, so a=1 becomes -Da=1, and joins them through
        /// AppendDelimited with a space. A null or empty list gives an empty string.
        /// </summary>
        public string GetDOptionsAsString
        {
            get
            {
                if (DOptions == null || DOptions.Count == 0) return string.Empty;
                var ds = new StringBuilder();
                foreach (var dOption in DOptions)
                {
                    ds.AppendDelimited("-D" + dOption, " ");
                }
                return ds.ToString();
            }
        }
        public override string ToString()
        {
            var s = new StringBuilder();
            s.AppendLine("Java: " + Java);
            s.AppendLine("Jars: " + Jars);
            s.AppendLine("DOptions: " + GetDOptionsAsString);
            s.AppendLine();
            s.AppendLine("JdbcSettings ----");
            // A null JdbcSettings is written as a placeholder line instead of throwing.
            s.AppendLine(JdbcSettings == null ? "JdbcSettings is null" : JdbcSettings.ToString());
            return s.ToString();
        }
        public string ToStringWithPassword()
        {
            var s = new StringBuilder();
            s.AppendLine("Java: " + Java);
            s.AppendLine("Jars: " + Jars);
            s.AppendLine("DOptions: " + GetDOptionsAsString);
            s.AppendLine();
            s.AppendLine("JdbcSettings ----");
            s.AppendLine(JdbcSettings == null ? "JdbcSettings is null" : JdbcSettings.ToStringWithPassword());
            return s.ToString();
        }

        /// <summary>
        /// Copies the settings with a new password. The DOptions list is shared with the original
        /// rather than copied. JdbcSettings must be non-null, or the call throws
        /// NullReferenceException.
        /// </summary>
        public JdbcSettingsDotNet Clone(string password)
        {
            return new JdbcSettingsDotNet
            {
                Java = Java,
                Jars = Jars,
                DOptions = DOptions,
                JdbcSettings = JdbcSettings.Clone(password)
            };
        }
    }

    public class JdbcSettings
    {

        #region Fields

        public string Driver;

        public string Url;

        public string Username;

        public string Password;

        /// <summary>
        /// The attribute doesn't assign the field, so a new instance holds null here until a value
        /// is set.
        /// </summary>
        [DefaultValue("")]
        public string Domain;

        /// <summary>
        /// JbcCmd sets this field and Sql before each query.
        /// </summary>
        public OperationType Operation;

        public string Sql;

        #endregion

        #region Operation Type

        /// <summary>
        /// Query is the only operation and has value 0, so a new JdbcSettings already holds it.
        /// </summary>
        public enum OperationType
        {
            Query
        }

        #endregion
        public override string ToString()
        {
            var s = new StringBuilder();
            s.AppendLine("Driver: " + Driver);
            s.AppendLine("Url: " + Url);
            s.AppendLine("Username: " + Username);
            // Only the emptiness of the password is written, not its value.
            s.AppendLine($"Password: IsNull: {Password.IsNullOrEmpty()}");
            s.AppendLine("Domain: " + Domain);
            s.AppendLine($"Operation: {Operation}");
            return s.ToString();
        }
        public string ToStringWithPassword()
        {
            var s = new StringBuilder();
            s.AppendLine("Driver: " + Driver);
            s.AppendLine("Url: " + Url);
            s.AppendLine("Username: " + Username);
            s.AppendLine("Password: " + Password);
            s.AppendLine("Domain: " + Domain);
            s.AppendLine($"Operation: {Operation}");
            return s.ToString();
        }
        public JdbcSettings Clone(string password)
        {
            return new JdbcSettings
            {
                Driver = Driver,
                Url = Url,
                Username = Username,
                Password = password,
                Domain = Domain,
                Operation = Operation,
                Sql = Sql
            };
        }
        /// <summary>
        /// Same as Clone(password), but also replaces the username.
        /// </summary>
        public JdbcSettings Clone(string password, string username)
        {
            return new JdbcSettings
            {
                Driver = Driver,
                Url = Url,
                Username = username,
                Password = password,
                Domain = Domain,
                Operation = Operation,
                Sql = Sql
            };
        }
    }
}
