/*
 * Defines the agent log kinds as one enum with seventeen distinct values, from None (0) to
 * UserInterface (16). Every other name is an alias set equal to one of them, so any name yields
 * the same value as its primary member.
 */
namespace Diag.Script
{
    public sealed class SepAgentLog
    {
        /// <summary>
        /// None comes first, so it is the default value of LogType.
        /// </summary>
        public enum LogType
        {
            None,
            AvLog,
            ScanLog,
            RiskLog,
            AvSystemLog,
            ThreatLog,
            PtpSystemLog,
            TrafficLog,
            PacketLog,
            NotificationsLog,
            OverridesLog,
            ControlLog,
            ClientSystemLog,
            SecurityLog,
            TamperLog,
            ProcessLog,
            /// <summary>
            /// UserInterface is the only log kind with no alias.
            /// </summary>
            UserInterface,
            // Names the callers use for the same logs.
            Nothing = None,
            Av = AvLog,
            /// <summary>
            /// Application and Av both equal AvLog (1), so comparing values cannot tell which name
            /// was used, and ToString on such a value may return any of its names.
            /// </summary>
            Application = AvLog,
            Scan = ScanLog,
            Risk = RiskLog,
            SystemVirus = AvSystemLog,
            Threat = ThreatLog,
            SystemPtp = PtpSystemLog,
            Traffic = TrafficLog,
            Packet = PacketLog,
            AppHardNotif = NotificationsLog,
            AppHardOver = OverridesLog,
            Control = ControlLog,
            Security = SecurityLog,
            Tamper = TamperLog,
            Process = ProcessLog,
            SystemLog = ClientSystemLog,
            VirusAndSpywareProtectionScan = ScanLog,
            VirusAndSpywareProtectionRisk = RiskLog,
            VirusAndSpywareProtectionSystem = AvSystemLog,
            ProactiveThreatProtectionThreat = ThreatLog,
            ProactiveThreatProtectionSystem = PtpSystemLog,
            NetworkAndHostExploitMitigation = TrafficLog,
            /// <summary>
            /// PacketLog (8) has three aliases, Packet, TrafficPacket and PackageTraffic, and
            /// parsing any of them gives 8.
            /// </summary>
            TrafficPacket = PacketLog,
            PackageTraffic = PacketLog,
            ClientManagementSecurity = SecurityLog,
            ClientManagementSystem = ClientSystemLog,
        }
    }
}
