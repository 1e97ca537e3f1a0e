/*
 * Reads the firewall, antivirus and antispyware products registered in the Windows Security Center
 * WMI namespace and queues one WinSecurityCenterCache row per product. OnExecute refuses to run on
 * Windows Server and queries antivirus and antispyware only when the firewall query could be
 * created. AddWmiCollection turns each WMI object into a row and converts the decimal productState
 * into 16 hex digits. Enabled and Current then read those digits by position. Read failures fall
 * back to empty strings, MinValue timestamps or a logged entry, while cancellation is passed up to
 * OnExecute.
 */
using System;
using System.Management;
using System.ServiceProcess;
using Diag.Database;
using Diag.Database.Models.Win;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;
using Vanara.PInvoke;

namespace Diag.Collect.Win.Api
{
    public class OsSecurityCenter : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => @"Collecting Computer Names";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                if (OsSystem.IsWindowsServer)
                    return CmdResult.Error(
                        @"WMI Firewall, AntiVirusProduct, AntiSpywareProduct are not available on servers.", true);

                // Need local admin
                if (AddWmiCollection(message, @"SELECT * FROM FirewallProduct", @"Firewall", false))
                {
                    // Firewall passes false for hasUptoDate, so its CurrentState is "Unsupported";
                    // these two also get the up-to-date check. A null firewall collection, from a
                    // failed connection or query, skips both.
                    AddWmiCollection(message, @"SELECT * FROM AntiVirusProduct", @"AntiVirus", true);
                    AddWmiCollection(message, @"SELECT * FROM AntiSpywareProduct", @"AntiSpyware", true);
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        /// <summary>
        /// Returns false only when the WMI collection could not be created. Errors while reading
        /// its objects are logged at BestPractice level for that type and still return true.
        /// </summary>
        private bool AddWmiCollection(Message message, string query, string type, bool hasUptoDate)
        {
            using (var collection = CreateWmiCollection(query, type, message))
            {
                if (collection == null)
                    return false;

                try
                {
                    foreach (var o in collection)
                    {
                        var cache = new WinSecurityCenterCache
                        {
                            Name = GetValue(o, @"displayName"),
                            Type = type,
                            Guid = GetValue(o, @"instanceGuid"),
                            ReportingExe = GetValue(o, @"pathToSignedReportingExe"),
                            StateAsHex = GetValue(o, @"productState"),
                            Timestamp = ToDateTimeOffset(GetValue(o, @"timestamp"))
                        };

                        // productState arrives as a decimal string; if it does not parse, State,
                        // EnabledState and CurrentState stay unset and StateAsHex keeps the raw
                        // text. On success it becomes 16 hex digits, e.g. 397568 gives
                        // "0000000000061100".
                        if (int.TryParse(cache.StateAsHex, out var value))
                        {
                            cache.State = value;
                            cache.StateAsHex = value.ToString(@"x16");
                            (string text, bool bValue) = Enabled(cache.StateAsHex);
                            cache.EnabledState = text;
                            cache.IsEnabled = bValue;

                            if (hasUptoDate)
                            {
                                (string text2, bool bValue2) = Current(cache.StateAsHex);
                                cache.CurrentState = text2;
                                cache.IsCurrent = bValue2;
                            }
                            else
                            {
                                cache.CurrentState = @"Unsupported";
                            }
                        }

                        Enqueue(cache, message);
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ex.LogDatabase(this, new ObjectName(), LogType.BestPractice, $"For type: {type}");
                }

                return true;
            }
        }

        /// <summary>
        /// Connects to root\SecurityCenter2 on the local machine and runs the query. Any failure
        /// other than cancellation is logged and gives null, which AddWmiCollection treats as
        /// nothing to collect.
        /// </summary>
        private ManagementObjectCollection CreateWmiCollection(string query, string type, Message message)
        {
            try
            {
                var scope = new ManagementScope(@"\\localhost\root\SecurityCenter2");
                scope.Connect();
                message.CheckCancellation();
                var odQuery = new ObjectQuery(query);
                using (var searcher = new ManagementObjectSearcher(scope, odQuery))
                {
                    return searcher.Get();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // One specific HResult is logged as a Warning and every other error as
                // BestPractice.
                var logType = e.HResult == unchecked((int)0x80131501) ? LogType.Warning : LogType.BestPractice;
                e.LogDatabase(this, new ObjectName(), logType, $"For type: {type}");
            }

            return null;
        }

        /// <summary>
        /// Any failure, including a missing property or a null value, yields an empty string rather
        /// than an exception.
        /// </summary>
        private string GetValue(ManagementBaseObject wmiObject, string indexName)
        {
            try
            {
                return wmiObject[indexName].ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// An empty or unparsable timestamp becomes DateTimeOffset.MinValue.
        /// </summary>
        private DateTimeOffset ToDateTimeOffset(string value)
        {
            try
            {
                return DateTimeOffset.Parse(value);
            }
            catch
            {
                return DateTimeOffset.MinValue;
            }
        }

        // See: https://social.technet.microsoft.com/Forums/windows/en-US/f96c36c3-eb21-454d-83cf-221ce71c1b02/windows-security-center-productstate-mask-flags?forum=windowssecurity
        private (string text, bool bValue) Enabled(string productStateHex)
        {
            // AddWmiCollection only calls this with a 16-digit string, and the empty check covers
            // other input. Digits 12 and 13 equal to "10" or "11" give Enabled, e.g.
            // "0000000000061100" gives "11".
            if (productStateHex.IsNullOrEmpty())
                return (@"Unknown", false);
            string on = productStateHex.Substring(12, 2);
            (string text, bool bValue) value = on == "10" || on == "11" ? (@"Enabled", true) : (@"Disabled", false);
            return value;
        }

        private (string text, bool bValue) Current(string productStateHex)
        {
            if (productStateHex.IsNullOrEmpty())
                return (@"Unknown", false);
            // The last two hex digits must be "00" for Current; "0000000000061100" gives "00",
            // while "0000000000061110" would give "10" and Not current.
            string off = productStateHex.Substring(14);
            (string text, bool bValue) value = off == "00" ? (@"Current", true) : (@"Not current", false);
            return value;
        }
    }
}
