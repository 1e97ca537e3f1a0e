/*
 * Turns the numeric fields of agent antivirus log lines into display text and a log
 * classification. ConvertEventId maps the event field through the static _mapEventToStr table to a
 * name, a log-type label, the parsed EventId and a SepAgentLog.LogType; each EventIdInfo entry
 * works out its label once, when it is built. ConvertLogger passes the logger field to
 * ConvertToLogger, which takes either the low byte or the upper 16 bits of the number, and looks
 * the result up in _mapLoggerToStr. ConvertCategory maps the category field by literal string. The
 * conversion methods and both tables are static and filled by the type initializer, so no setup
 * call is needed. When a value cannot be mapped, they return a message string instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Script;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    public class AvEvents
    {
        /// <summary>
        /// Values of the logger field. ConvertToLogger produces these from the low byte (0–255) of
        /// the parsed number or, for Client and Forwarded entries, from its upper 16 bits. Null
        /// marks a field that is not an unsigned number.
        /// </summary>
        public enum Logger
        {
            Null = -1,
            /// <summary>
            /// Client and Forwarded are the two low-byte codes that make ConvertToLogger look at
            /// the upper 16 bits for the logger to report.
            /// </summary>
            Client = 101,
            Forwarded = 102,
            LocalEnd = 100,
            Scheduled = 0,
            Manual = 1,
            RealTime = 2,
            IntegrityShield = 3,
            Console = 6,
            VPDown = 7,
            System = 8,
            LoggerStartup = 9,
            Idle = 10,
            DefWatch = 11,
            Licensing = 12,
            ManualQuarantine = 13,
            PelvetroProtect = 14,
            RebootProcessing = 15,
            HPPScanning = 16,
            PelvetroElam = 17, //SYMELAM_LOG
            PowerEraser = 18, //POWERERASER_LOG
            EOCScan = 19,
            RemovableMediaScan = 20,
            /// <summary>
            /// 0x100 is 256, which the low byte cannot hold, so this value can only come from the
            /// upper 16 bits of a Client or Forwarded entry.
            /// </summary>
            TransportClient = 0x100
        }

        /// <summary>
        /// Value type of _mapEventToStr: a display name, plus the log type that decides which
        /// filtered view shows the event, with that type's label computed in the constructor.
        /// </summary>
        private class EventIdInfo
        {
            public string Name { get; }
            public SepAgentLog.LogType LogType { get; }
            public string LogTypeStr { get; }

            public EventIdInfo(string name, SepAgentLog.LogType logType)
            {
                Name = name;
                LogType = logType;
                // The label is fixed at construction, so LogTypeStr always matches LogType for the
                // life of the entry.
                LogTypeStr = ConvertToStr(logType);
            }

            /// <summary>
            /// Only the twelve listed types get a label. Any other value, including Nothing and Av,
            /// falls through to string.Empty, so events mapped to Nothing show a blank Log Type
            /// cell.
            /// </summary>
            private string ConvertToStr(SepAgentLog.LogType logType)
            {
                switch (logType)
                {
                    case SepAgentLog.LogType.Scan:          return "Scan Log";
                    case SepAgentLog.LogType.Risk:          return "Risk Log";
                    case SepAgentLog.LogType.SystemVirus:   return "Virus System Log";
                    case SepAgentLog.LogType.Threat:        return "Threat Log";
                    case SepAgentLog.LogType.SystemPtp:     return "Ptp System Log";
                    case SepAgentLog.LogType.Traffic:       return "Traffic Log";
                    case SepAgentLog.LogType.Packet:        return "Packet Log";
                    case SepAgentLog.LogType.AppHardNotif:  return "App Hardening Notifications";
                    case SepAgentLog.LogType.AppHardOver:   return "App Hardening Overrides";
                    case SepAgentLog.LogType.Control:       return "Control Log";
                    case SepAgentLog.LogType.Security:      return "Security Log";
                    case SepAgentLog.LogType.Tamper:        return "Tamper Log";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Values of the event field. ConvertEventId accepts either a number or a member name.
        /// Numbers that are not declared here, such as 8, 9 or 15, still parse through
        /// Enum.TryParse, then miss the lookup table and produce the "Unable to map EventId" text.
        /// </summary>
        public enum EventId
        {
            /// <summary>
            /// Returned by ConvertEventId for empty or unparsable input. It has no entry in
            /// _mapEventToStr, so a literal "0" gives "Unable to map EventId: Null".
            /// </summary>
            Null                            = 0,
            ISAlert                         = 1,        // Integrity Shield Violation
            ScanStop                        = 2,        // Scan Stopped
            ScanStart                       = 3,        // Scan Started
            PatternUpdate                   = 4,        // Definition File Sent To Server
            Infection                       = 5,        // Virus Found
            FileNotOpen                     = 6,        // Scan Omission
            LoadPattern                     = 7,        // Definition File Loaded
            Checksum                        = 10,       // File Fingerprint Error
            Trap                            = 11,       // Virus Behavior Detected
            ConfigChange                    = 12,       // Configuration Changed
            Shutdown                        = 13,       // Alvovio Endpoint Protection Shutdown
            Startup                         = 14,       // Alvovio Endpoint Protection Startup
            PatternDownload                 = 16,       // Definition File Downloaded
            TooManyViruses                  = 17,       // Scan Action Auto-Changed
            FwdToQServer                    = 18,       // Send to Quarantine Server
            ScanDlvr                        = 19,       // Delivered to Alvovio Security Response
            EvtBackup                       = 20,       // [Backup]
            ScanAbort                       = 21,       // Scan Aborted
            RTSLoadError                    = 22,       // Alvovio Endpoint Protection Auto-Protect load error
            RTSLoad                         = 23,       // Alvovio Endpoint Protection Auto-Protect Enabled
            RTSUnload                       = 24,       // Alvovio Endpoint Protection Auto-Protect Disabled
            RemoveClient                    = 25,       // Removed Client
            ScanDelayed                     = 26,       // Scan Delayed
            ScanRestart                     = 27,       // Scan Re-started
            AddSAVRoamClientToServer        = 28,       // Roaming Client added to Server
            RemoveSAVRoamClientFromServer   = 29,       // Roaming Client deleted from Server
            LicenseWarning                  = 30,       // License Warning
            LicenseError                    = 31,       // License Error
            LicenseGrace                    = 32,       // License Warning
            UnauthorizedComm                = 33,       // Access Denied Warning
            LogFwdThrdErr                   = 34,       // Log Forwarding Error
            LicenseInstalled                = 35,       // License Installed
            LicenseAllocated                = 36,       // License Seats Allocated
            LicenseOk                       = 37,       // License Status
            LicenseDeallocated              = 38,       // License Seats Deallocated
            BadDefsRollback                 = 39,       // Alvovio Endpoint Protection is using old virus definitions
            BadDefsUnprotected              = 40,       // Alvovio Endpoint Protection is unprotected
            SAVProviderParsingError         = 41,       // Alvovio Endpoint Protection provider configuration parsing error
            RTSError                        = 42,       // [RTS(Auto - Protect) Error]
            ComplianceFail                  = 43,       // Computer not compliant with security policy
            ComplianceSuccess               = 44,       // Computer compliant with security policy
            SecurityPelvetroProtectPolicyViolation = 45,     // Tamper Attempt
            AnomalyStart                    = 46,       // Anomaly Found
            DetectionActionTaken            = 47,       // Detection action on an anomaly taken
            RemediationActionPending        = 48,       // Remediation action on an anomaly is pending
            RemediationActionFailed         = 49,       // Remediation action on an anomaly failed
            RemediationActionSuccessful     = 50,       // Remediation action on an anomaly successful
            /// <summary>
            /// Same display text as AnomalyStart, so the Event column alone cannot tell the two
            /// apart. Only the EventId value returned alongside it differs.
            /// </summary>
            AnomalyFinish                   = 51,       // Anomaly Found
            CommsLoginFailed                = 52,       // Login failed
            CommsLoginSuccess               = 53,       // Login succeeded
            CommsUnauthorizedComm           = 54,       // Access Denied Warning
            ClientInstallAV                 = 55,       // AntiVirus installed
            ClientInstallFW                 = 56,       // Firewall installed
            ClientUninstall                 = 57,       // Uninstall
            ClientUninstallRollback         = 58,       // Uninstall rolled-back
            CommsServerGroupRootCertIssue   = 59,       // Server Group Root CA certificate issued
            CommsServerCertIssue            = 60,       // Server certificate issued
            CommsTrustedRootChange          = 61,       // Trusted root certificate changed
            CommsServerCertStartupFailed    = 62,       // Server startup failed due to certificate error
            ClientCheckIn                   = 63,       // Client has checked in
            ClientNoCheckIn                 = 64,       // Client has not checked in
            ScanSuspended                   = 65,       // Scan Suspended
            ScanResumed                     = 66,       // Scan Resumed
            ScanDurationInsufficient        = 67,       // Scan Duration Too Short
            ClientMove                      = 68,       // Client moved
            ScanFailedEnhanced              = 69,       // Scan Enhancements Failed
            ComplianceFailedAudit           = 70,       // Computer compliant with security policy (failed audit)
            HeurThreatNowWhitelisted        = 71,       // Threat Now Whitelisted
            InterestingProcessDetectedStart = 72,       // Interesting Process Found
            LoadErrorCOH                    = 73,       // Proactive Threat Scan engine load error
            LoadErrorSYKNApps               = 74,       // Proactive Threat Scan known applications load error
            InterestingProcessDetectedFinish= 75,       // Interesting Process Found
            HPPScanNotSupportedForOS        = 76,       // Proactive Threat Scan operating system not supported
            HeurThreatNowKnown              = 77,       // Proactive Threat Scan Detected Threat Now Known
            DisableBash                     = 78,       // A SONAR engine is disabled
            EnableBash                      = 79,       // A SONAR engine is enabled
            DefsLoadFailed                  = 80,       // Definitions loading failed
            LocalRepCacheServerErr          = 81,       // Local reputation cache server error
            ReputationCheckTimeout          = 82,       // Reputation check timeout
            SYMEPSECFilterDriverErr         = 83,       // Alvovio Endpoint Protection SEC filter driver error
            VSICCommunicationWrn            = 84,       // vShield - enabled Shared Insight Cache communication warning
            VSICCommunicationRestored       = 85,       // vShield - enabled Shared Insight Cache communication restored
            ELAMLoadFailed                  = 86,       // Early launch anti-malware (ELAM) loading failed
            ELAMInvalidOs                   = 87,       // Early launch anti-malware (ELAM) invalid OS
            ELAMEnabled                     = 88,       // Early launch anti-malware (ELAM) enabled
            ELAMDisabled                    = 89,       // Early launch anti-malware (ELAM) disabled
            ELAMBad                         = 90,       // Early launch anti-malware (ELAM) startup driver bad
            ELAMBadReportedUnknown          = 91,       // Early launch anti-malware (ELAM) startup driver reported unknown
            DisablePelvetroProtect               = 92,       // Disable PelvetroProtect
            EnablePelvetroProtect                = 93,       // Enable PelvetroProtect
            NETSECEOCParseFailed            = 94,       // NetSec EOC parse failed
        }

        /// <summary>
        /// Lookup used by ConvertEventId, with an entry for every declared EventId except Null. The
        /// collection initializer calls Add, so a repeated key would throw during type
        /// initialization, and every later call into the static methods would then fail. Only the
        /// three scan entries (Scan), four SystemVirus entries, the two anomaly entries (Threat)
        /// and four enable/disable entries (SystemPtp) carry a real log type. All the rest use
        /// Nothing, so AvLogParser.IsDisplayed shows them only in the unfiltered Av view.
        /// </summary>
        private static Dictionary<EventId, EventIdInfo> _mapEventToStr = new Dictionary<EventId, EventIdInfo>()
        {
            { EventId.ISAlert, new EventIdInfo("Integrity Shield Violation", SepAgentLog.LogType.Nothing) },
            { EventId.ScanStop, new EventIdInfo("Scan Stopped", SepAgentLog.LogType.Scan) },
            { EventId.ScanStart, new EventIdInfo("Scan Started", SepAgentLog.LogType.Scan) },
            { EventId.PatternUpdate, new EventIdInfo("Definition File Sent To Server", SepAgentLog.LogType.Nothing) },
            { EventId.Infection, new EventIdInfo("Virus Found", SepAgentLog.LogType.Nothing) },
            { EventId.FileNotOpen, new EventIdInfo("Scan Omission", SepAgentLog.LogType.SystemVirus) },
            { EventId.LoadPattern, new EventIdInfo("Definition File Loaded", SepAgentLog.LogType.SystemVirus) },
            { EventId.Checksum, new EventIdInfo("File Fingerprint Error", SepAgentLog.LogType.Nothing) },
            { EventId.Trap, new EventIdInfo("Virus Behavior Detected", SepAgentLog.LogType.Nothing) },
            { EventId.ConfigChange, new EventIdInfo("Configuration Changed", SepAgentLog.LogType.Nothing) },
            { EventId.Shutdown, new EventIdInfo("Alvovio Endpoint Protection Shutdown", SepAgentLog.LogType.SystemVirus) },
            { EventId.Startup, new EventIdInfo("Alvovio Endpoint Protection Startup", SepAgentLog.LogType.SystemVirus) },
            { EventId.PatternDownload, new EventIdInfo("Definition File Downloaded", SepAgentLog.LogType.Nothing) },
            { EventId.TooManyViruses, new EventIdInfo("Scan Action Auto-Changed", SepAgentLog.LogType.Nothing) },
            { EventId.FwdToQServer, new EventIdInfo("Send to Quarantine Server", SepAgentLog.LogType.Nothing) },
            { EventId.ScanDlvr, new EventIdInfo("Delivered to Alvovio Security Response", SepAgentLog.LogType.Nothing) },
            { EventId.EvtBackup, new EventIdInfo("[Backup]", SepAgentLog.LogType.Nothing) },
            { EventId.ScanAbort, new EventIdInfo("Scan Aborted", SepAgentLog.LogType.Scan) },
            { EventId.RTSLoadError, new EventIdInfo("Alvovio Endpoint Protection Auto-Protect load error",  SepAgentLog.LogType.Nothing) },
            { EventId.RTSLoad, new EventIdInfo("Alvovio Endpoint Protection Auto-Protect Enabled", SepAgentLog.LogType.Nothing) },
            { EventId.RTSUnload, new EventIdInfo("Alvovio Endpoint Protection Auto-Protect Disabled", SepAgentLog.LogType.Nothing) },
            { EventId.RemoveClient, new EventIdInfo("Removed Client", SepAgentLog.LogType.Nothing) },
            { EventId.ScanDelayed, new EventIdInfo("Scan Delayed", SepAgentLog.LogType.Nothing) },
            { EventId.ScanRestart, new EventIdInfo("Scan Re-started", SepAgentLog.LogType.Nothing) },
            { EventId.AddSAVRoamClientToServer, new EventIdInfo("Roaming Client added to Server", SepAgentLog.LogType.Nothing) },
            { EventId.RemoveSAVRoamClientFromServer, new EventIdInfo("Roaming Client deleted from Server", SepAgentLog.LogType.Nothing) },
            { EventId.LicenseWarning, new EventIdInfo("License Warning", SepAgentLog.LogType.Nothing) },
            { EventId.LicenseError, new EventIdInfo("License Error", SepAgentLog.LogType.Nothing) },
            { EventId.LicenseGrace, new EventIdInfo("License Warning", SepAgentLog.LogType.Nothing) },
            { EventId.UnauthorizedComm, new EventIdInfo("Access Denied Warning", SepAgentLog.LogType.Nothing) },
            { EventId.LogFwdThrdErr, new EventIdInfo("Log Forwarding Error", SepAgentLog.LogType.Nothing) },
            { EventId.LicenseInstalled, new EventIdInfo("License Installed", SepAgentLog.LogType.Nothing) },
            { EventId.LicenseAllocated, new EventIdInfo("License Seats Allocated", SepAgentLog.LogType.Nothing) },
            { EventId.LicenseOk, new EventIdInfo("License Status", SepAgentLog.LogType.Nothing) },
            { EventId.LicenseDeallocated, new EventIdInfo("License Seats Deallocated", SepAgentLog.LogType.Nothing) },
            { EventId.BadDefsRollback, new EventIdInfo("Alvovio Endpoint Protection is using old virus definitions", SepAgentLog.LogType.Nothing) },
            { EventId.BadDefsUnprotected, new EventIdInfo("Alvovio Endpoint Protection is unprotected", SepAgentLog.LogType.Nothing) },
            { EventId.SAVProviderParsingError, new EventIdInfo("Alvovio Endpoint Protection provider configuration parsing error", SepAgentLog.LogType.Nothing) },
            { EventId.RTSError, new EventIdInfo("[RTS(Auto - Protect) Error]", SepAgentLog.LogType.Nothing) },
            { EventId.ComplianceFail, new EventIdInfo("Computer not compliant with security policy", SepAgentLog.LogType.Nothing) },
            { EventId.ComplianceSuccess, new EventIdInfo("Computer compliant with security policy", SepAgentLog.LogType.Nothing) },
            { EventId.SecurityPelvetroProtectPolicyViolation, new EventIdInfo("Tamper Attempt", SepAgentLog.LogType.Nothing) },
            { EventId.AnomalyStart, new EventIdInfo("Anomaly Found", SepAgentLog.LogType.Threat) },
            { EventId.DetectionActionTaken, new EventIdInfo("Detection action on an anomaly taken", SepAgentLog.LogType.Nothing) },
            { EventId.RemediationActionPending, new EventIdInfo("Remediation action on an anomaly is pending", SepAgentLog.LogType.Nothing) },
            { EventId.RemediationActionFailed, new EventIdInfo("Remediation action on an anomaly failed", SepAgentLog.LogType.Nothing) },
            { EventId.RemediationActionSuccessful, new EventIdInfo("Remediation action on an anomaly successful", SepAgentLog.LogType.Nothing) },
            { EventId.AnomalyFinish, new EventIdInfo("Anomaly Found", SepAgentLog.LogType.Threat) },
            { EventId.CommsLoginFailed, new EventIdInfo("Login failed", SepAgentLog.LogType.Nothing) },
            { EventId.CommsLoginSuccess, new EventIdInfo("Login succeeded", SepAgentLog.LogType.Nothing) },
            { EventId.CommsUnauthorizedComm, new EventIdInfo("Access Denied Warning", SepAgentLog.LogType.Nothing) },
            { EventId.ClientInstallAV, new EventIdInfo("AntiVirus installed", SepAgentLog.LogType.Nothing) },
            { EventId.ClientInstallFW, new EventIdInfo("Firewall installed", SepAgentLog.LogType.Nothing) },
            { EventId.ClientUninstall, new EventIdInfo("Uninstall", SepAgentLog.LogType.Nothing) },
            { EventId.ClientUninstallRollback, new EventIdInfo("Uninstall rolled-back", SepAgentLog.LogType.Nothing) },
            { EventId.CommsServerGroupRootCertIssue, new EventIdInfo("Server Group Root CA certificate issued", SepAgentLog.LogType.Nothing) },
            { EventId.CommsServerCertIssue, new EventIdInfo("Server certificate issued", SepAgentLog.LogType.Nothing) },
            { EventId.CommsTrustedRootChange, new EventIdInfo("Trusted root certificate changed", SepAgentLog.LogType.Nothing) },
            { EventId.CommsServerCertStartupFailed, new EventIdInfo("Server startup failed due to certificate error", SepAgentLog.LogType.Nothing) },
            { EventId.ClientCheckIn, new EventIdInfo("Client has checked in", SepAgentLog.LogType.Nothing) },
            { EventId.ClientNoCheckIn, new EventIdInfo("Client has not checked in", SepAgentLog.LogType.Nothing) },
            { EventId.ScanSuspended, new EventIdInfo("Scan Suspended", SepAgentLog.LogType.Nothing) },
            { EventId.ScanResumed, new EventIdInfo("Scan Resumed", SepAgentLog.LogType.Nothing) },
            { EventId.ScanDurationInsufficient, new EventIdInfo("Scan Duration Too Short", SepAgentLog.LogType.Nothing) },
            { EventId.ClientMove, new EventIdInfo("Client moved", SepAgentLog.LogType.Nothing) },
            { EventId.ScanFailedEnhanced, new EventIdInfo("Scan Enhancements Failed", SepAgentLog.LogType.Nothing) },
            { EventId.ComplianceFailedAudit, new EventIdInfo("Computer compliant with security policy (failed audit)", SepAgentLog.LogType.Nothing) },
            { EventId.HeurThreatNowWhitelisted, new EventIdInfo("Threat Now Whitelisted", SepAgentLog.LogType.Nothing) },
            { EventId.InterestingProcessDetectedStart, new EventIdInfo("Interesting Process Found", SepAgentLog.LogType.Nothing) },
            { EventId.LoadErrorCOH, new EventIdInfo("Proactive Threat Scan engine load error", SepAgentLog.LogType.Nothing) },
            { EventId.LoadErrorSYKNApps, new EventIdInfo("Proactive Threat Scan known applications load error", SepAgentLog.LogType.Nothing) },
            { EventId.InterestingProcessDetectedFinish, new EventIdInfo("Interesting Process Found", SepAgentLog.LogType.Nothing) },
            { EventId.HPPScanNotSupportedForOS, new EventIdInfo("Proactive Threat Scan operating system not supported", SepAgentLog.LogType.Nothing) },
            { EventId.HeurThreatNowKnown, new EventIdInfo("Proactive Threat Scan Detected Threat Now Known", SepAgentLog.LogType.Nothing) },
            { EventId.DisableBash, new EventIdInfo("A SONAR engine is disabled", SepAgentLog.LogType.SystemPtp) },
            { EventId.EnableBash, new EventIdInfo("A SONAR engine is enabled", SepAgentLog.LogType.SystemPtp) },
            { EventId.DefsLoadFailed, new EventIdInfo("Definitions loading failed", SepAgentLog.LogType.Nothing) },
            { EventId.LocalRepCacheServerErr, new EventIdInfo("Local reputation cache server error", SepAgentLog.LogType.Nothing) },
            { EventId.ReputationCheckTimeout, new EventIdInfo("Reputation check timeout", SepAgentLog.LogType.Nothing) },
            { EventId.SYMEPSECFilterDriverErr, new EventIdInfo("Alvovio Endpoint Protection SEC filter driver error", SepAgentLog.LogType.Nothing) },
            { EventId.VSICCommunicationWrn, new EventIdInfo("vShield - enabled Shared Insight Cache communication warning", SepAgentLog.LogType.Nothing) },
            { EventId.VSICCommunicationRestored, new EventIdInfo("vShield - enabled Shared Insight Cache communication restored", SepAgentLog.LogType.Nothing) },
            { EventId.ELAMLoadFailed, new EventIdInfo("Early launch anti-malware (ELAM) loading failed", SepAgentLog.LogType.Nothing) },
            { EventId.ELAMInvalidOs, new EventIdInfo("Early launch anti-malware (ELAM) invalid OS", SepAgentLog.LogType.Nothing) },
            { EventId.ELAMEnabled, new EventIdInfo("Early launch anti-malware (ELAM) enabled", SepAgentLog.LogType.Nothing) },
            { EventId.ELAMDisabled, new EventIdInfo("Early launch anti-malware (ELAM) disabled", SepAgentLog.LogType.Nothing) },
            { EventId.ELAMBad, new EventIdInfo("Early launch anti-malware (ELAM) startup driver bad", SepAgentLog.LogType.Nothing) },
            { EventId.ELAMBadReportedUnknown, new EventIdInfo("Early launch anti-malware (ELAM) startup driver reported unknown", SepAgentLog.LogType.Nothing) },
            { EventId.DisablePelvetroProtect, new EventIdInfo("Disable PelvetroProtect", SepAgentLog.LogType.SystemPtp) },
            { EventId.EnablePelvetroProtect, new EventIdInfo("Enable PelvetroProtect", SepAgentLog.LogType.SystemPtp) },
            { EventId.NETSECEOCParseFailed, new EventIdInfo("NetSec EOC parse failed", SepAgentLog.LogType.Nothing) },
        };

        /// <summary>
        /// Display text for ConvertLogger, with an entry for every Logger value except Null. A miss
        /// therefore means either a non-numeric field (Null) or a number whose selected part is not
        /// a declared Logger, for example 4 or 5.
        /// </summary>
        private static Dictionary<Logger, string> _mapLoggerToStr = new Dictionary<Logger, string>()
        {
            { Logger.Scheduled, "Scheduled scan" },
            { Logger.Manual, "Manual scan" },
            { Logger.RealTime, "Auto-Protect scan" },
            { Logger.IntegrityShield, "Integrity Shield" },
            { Logger.Console, "Console" },
            { Logger.VPDown, "Definition downloader" },
            { Logger.System, "System" },
            { Logger.LoggerStartup, "Startup" },
            { Logger.Idle, "Idle scan" },
            { Logger.DefWatch, "Defwatch scan" },
            { Logger.Licensing, "Licensing" },
            { Logger.ManualQuarantine, "Manual Quarantine Scan" },
            { Logger.PelvetroProtect, "Tamper Protection" },
            { Logger.RebootProcessing, "Restart Processing" },
            { Logger.HPPScanning, "SONAR" },
            { Logger.LocalEnd, "[LocalEnd]" },
            { Logger.Client, "Client" },
            { Logger.Forwarded, "Forwarded" },
            { Logger.TransportClient, "[TransportClient]" },
            { Logger.PelvetroElam, "Early launch anti-malware (ELAM)" },
            { Logger.PowerEraser, "Power Eraser" },
            { Logger.EOCScan, "EOC Scan" },
            { Logger.RemovableMediaScan, "Removable Media Scan" },
        };

        /// <summary>
        /// Matches the category field by exact string, so " 1" or "01" do not match. Anything else,
        /// including an empty or null field, comes back as "Unknown Category: " followed by the raw
        /// value.
        /// </summary>
        internal static string ConvertCategory(string value)
        {
            switch (value)
            {
                case "1":                   return "Virus Activity";
                case "2":                   return "Summary";
                case "3":                   return "Virus Definition File";
                case "4":                   return "Management and Configuration";
            }
            return $"Unknown Category: {value}";
        }

        /// <summary>
        /// The field is reduced to a Logger by ConvertToLogger and then looked up. For input "5"
        /// the low byte is 5, which is neither Client nor Forwarded, so (Logger)5 is looked up and
        /// not found. The text is then "Unable to map Logger: 5", because an undeclared enum value
        /// formats as its number.
        /// </summary>
        internal static string ConvertLogger(string value)
        {
            // Checked before parsing so that an empty field gives a blank Logged By cell. A
            // non-numeric field instead produces "Unable to map Logger: Null".
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            var logger = ConvertToLogger(value);
            if (!_mapLoggerToStr.TryGetValue(logger, out var text))
            {
                return $"Unable to map Logger: {logger}";
            }

            return text;
        }

        /// <summary>
        /// Returns (display name, log-type label, parsed EventId, log type); the log type is what
        /// AvLogParser.IsDisplayed compares with the requested view. Failures keep the same tuple
        /// shape. Text that is neither a number nor a member name gives "Unknown EventId: value"
        /// with Null. A parsed but unmapped id keeps its value and uses Nothing.
        /// </summary>
        internal static (string,string,EventId,Diag.Script.SepAgentLog.LogType) ConvertEventId(string value)
        {
            // An empty field is not treated as an error. The row gets blank Event and Log Type
            // text, and the Nothing log type keeps it out of every filtered view except Av.
            if (string.IsNullOrEmpty(value))
                return (string.Empty, string.Empty, AvEvents.EventId.Null, Diag.Script.SepAgentLog.LogType.Nothing);

            // Enum.TryParse accepts member names as well as numbers, and matches names
            // case-sensitively because no ignoreCase argument is passed.
            if (!Enum.TryParse<EventId>(value, out var eventId))
                return ($"Unknown EventId: {value}", string.Empty, AvEvents.EventId.Null, Diag.Script.SepAgentLog.LogType.Nothing);

            if (!_mapEventToStr.TryGetValue(eventId, out var eventIdInfo))
            {
                // Undeclared numbers end up here. For example, "9" gives "Unable to map EventId:
                // 9" with an eventId of 9.
                return ($"Unable to map EventId: {eventId}", string.Empty, eventId, Diag.Script.SepAgentLog.LogType.Nothing);
            }

            // Example: the field "14" parses to Startup, whose entry yields its name, the label
            // "Virus System Log", Startup and SystemVirus.
            return (eventIdInfo.Name, eventIdInfo.LogTypeStr, eventId, eventIdInfo.LogType);
        }

        /// <summary>
        /// Converts the string representation of the logger to its enum equivalent.
        /// 
        /// Since Log file can contain 1 Log for Client, and another as forwarded log with Client opcode,
        /// we prioritize the forwarded log typed, it contains more info.
        /// 
        /// if there is no number, return Null
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static Logger ConvertToLogger(string value)
        {
            // Negative numbers and values above uint.MaxValue also fail to parse here.
            if (!uint.TryParse(value, out var logValue))
                return AvEvents.Logger.Null;

            //silly trap, in old version issue with schedule scan
            if (logValue == 6684774)
                return AvEvents.Logger.Scheduled;

            // For ordinary entries the low byte selects the logger directly and bits 8 and up are
            // dropped. For 0x102 (258) the result is 2, RealTime.
            var opCode = (Logger)(logValue & 0x000000FF);
            // The upper 16 bits hold a second logger code that is read only for Client and
            // Forwarded entries. It ranges from 0 to 65535, so it can never equal Null.
            var primaryOpCode = (Logger)((logValue >> 16) & 0x0000FFFF);
            if (opCode == Logger.Client || opCode == Logger.Forwarded)
            {
                // The upper code wins only if it is a declared Logger. Example: 65638 is 0x10066,
                // with low byte 102 (Forwarded) and upper half 1 (Manual), so the result is
                // Manual. A bare 101 has an upper half of 0, which is the declared Scheduled
                // value, so it maps to Scheduled rather than Client.
                if (Enum.IsDefined(typeof(Logger), primaryOpCode))
                {
                    logValue = (uint)primaryOpCode;
                }
                else
                {
                    // Example: 0x00FF0065 has an upper half of 255, which is not declared, so the
                    // entry stays Client.
                    logValue = (uint)opCode;
                }
            }
            else
            {
                logValue = (uint)opCode;
            }
            return (Logger)logValue;
        }

    }
}
