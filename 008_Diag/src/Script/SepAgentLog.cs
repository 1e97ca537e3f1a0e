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
            ProcessLog
        }
    }
}
