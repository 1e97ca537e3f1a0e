/*
 * Adds a Proxy Settings section to an SdDoc, built from Windows Internet Settings registry values
 * stored in the database for the current user. WriteProxy adds a section title and a two-column
 * table. Each row is filled by a helper reader that turns an absent value into fallback text.
 * ProxyOverride is read once and feeds two rows: whether local addresses are bypassed, and which
 * exceptions are left over.
 */
using System;
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Document;
using Diag.Lib;
using ExtensionMethods = System.ExtensionMethods;

namespace Diag.Reports.Wss
{
    internal class WssProxySettings
    {
        /// <summary>
        /// Key shared by the two value readers; GetAutoSetting reads its Connections subkey
        /// instead.
        /// </summary>
        static string HCU_InternetSettings = "HKEY_CURRENT_USER\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Internet Settings";

        internal static void WriteProxy(SdDoc sdDoc, IDbReader dbReader, ISdFile sdFile) {
            sdDoc.Items.Add(new SectionTitle("Proxy Settings"));
            var table = new Table(new List<TableColumn> {
                new TableColumn("Col1", true),
                new TableColumn("Col2", true) {Width = "300"},
            });
            table.AddRow("Automatically detect settings",
                GetAutoSetting(dbReader));

            table.AddRow("Automatic Configuration Script",
                GetInternetSettings(dbReader, "AutoConfigURL", "Disabled"));

            table.AddRow("Manual Proxy",
                GetInternetSettingsBool(dbReader, "ProxyEnable", "Disabled", "Enabled"));

            table.AddRow("Proxy Server",
                GetInternetSettings(dbReader, "ProxyServer", "Not Applicable"));

            // An absent value becomes "Disabled", and the exceptions check below relies on exactly
            // that text.
            var proxyOverride = GetInternetSettings(dbReader, "ProxyOverride", "Disabled");

            // This is a substring test, so an override such as "<local>" counts as Enabled, while
            // the "Disabled" fallback contains no "local" and yields Disabled.
            var byPassLocal = proxyOverride.Contains("local") ? "Enabled" : "Disabled";
            table.AddRow("Bypass proxy server for local addresses",
                byPassLocal);

            var exceptions = "Not Applicable";
            if (proxyOverride != "Disabled") {
                // Removes "<local>", so "*.corp;<local>" leaves "*.corp;" as the exceptions text,
                // while a bare "<local>" leaves an empty string and the row keeps Not Applicable.
                var exceptionsStart = proxyOverride.Replace("<local>", "");
                if (!ExtensionMethods.IsNullOrEmpty(exceptionsStart)) {
                    exceptions = exceptionsStart;
                }
            }

            table.AddRow("Proxy Server Exceptions",
                exceptions);

            sdDoc.Items.Add(table);
        }

        /// <summary>
        /// Splits DefaultConnectionSettings on spaces, requires at least ten tokens and checks the
        /// token at index 8. Only "09", "0D", "0B" or "0F" give Enabled. An absent, empty or short
        /// value, or any other token, gives Disabled.
        /// </summary>
        static string GetAutoSetting(IDbReader dbReader) {
            var regKeyValue = WinRegValue.Get(dbReader, "HKEY_CURRENT_USER\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Connections",
                "DefaultConnectionSettings");
            if (regKeyValue == null || regKeyValue.Value.Length == 0) {
                return "Disabled";
            }
            var defaultValues = regKeyValue.Value.Split(new[] { ' ' });
            if (defaultValues.Length < 10) {
                return "Disabled";
            }
            // Any exception here is logged, and the method then falls through to Disabled.
            try {
                var autoDetectAndScriptValue = System.Convert.ToString(defaultValues[8]);
                return autoDetectAndScriptValue == "09" ||
                       autoDetectAndScriptValue == "0D" ||
                       autoDetectAndScriptValue == "0B" ||
                       autoDetectAndScriptValue == "0F"
                    ? "Enabled"
                    : "Disabled";
            }
            catch (Exception e) {
                LogFile.Current.Write(e);
            }
            return "Disabled";
        }

        /// <summary>
        /// Returns nullValue when the registry value is absent. When a non-empty value text is
        /// passed, that text is returned in place of the stored data. Otherwise the stored text is
        /// returned as is, even if it is empty.
        /// </summary>
        static string GetInternetSettings(IDbReader dbReader, string valueName, string nullValue, string value = null) {
            var regKeyValue = WinRegValue.Get(dbReader, HCU_InternetSettings, valueName);
            if (regKeyValue == null) {
                return nullValue;
            }
            if (!ExtensionMethods.IsNullOrEmpty(value)) {
                return value;
            }
            return regKeyValue.Value;
        }

        /// <summary>
        /// A stored "0" is treated like an absent value; any other text, including an empty one,
        /// returns the enabled text.
        /// </summary>
        static string GetInternetSettingsBool(IDbReader dbReader, string valueName, string nullValue, string value) {
            var regKeyValue = WinRegValue.Get(dbReader, HCU_InternetSettings, valueName);
            if (regKeyValue == null) {
                return nullValue;
            }
            if (regKeyValue.Value == "0") {
                return nullValue;
            }
            return value;
        }
    }
}
