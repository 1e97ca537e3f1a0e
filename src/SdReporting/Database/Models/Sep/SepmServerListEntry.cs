namespace Diag.Database.Models.Sep
{
    using Realms;

    /// <summary>
    /// Server list - Entry <overview>
    /// SEPM supports multiple serverlist each containing ServerListGroup and ServerListEntries
    /// Entry includes name and communication ports of a particular SEPM instance
    /// </overview>
    public sealed class SepmServerListEntry : RealmObject
    {
        /// <summary>
        /// List serverlistid <Value>
        /// Database ID of server list to which the entry belongs
        /// </Value>
        /// </summary>
        [Preserve]
        public string ListId { get; set; }

        /// <summary>
        /// Entry Enable <Value>
        /// Entry will be used if value is 1
        /// </Value>
        /// </summary>
        [Preserve]
        public string Enable { get; set; }

        /// <summary>
        /// Plaintext port communication port <Value>
        /// Port is used by ClientInfo.cpp:  ui64Port = query.value(1).toULongLong();
        /// </Value>
        /// </summary>
        [Preserve]
        public string Port { get; set; }

        /// <summary>
        /// TLS port communication port <Value>
        /// Port is used by  ClientInfo.cpp:   ui64SecurePort = query.value(2).toULongLong();
        /// </Value>
        /// </summary>
        [Preserve]
        public string SecurePort { get; set; }

        /// <summary>
        /// String hostname<Value>
        /// Set from ClientInfo.cpp:  sHostname = query.value(0).toString().toUtf8().constData();
        /// </Value>
        /// </summary>
        [Preserve]
        public string Hostname { get; set; }

        /// <summary>
        /// Entry priority from a group priority value
        /// Alvovio uses lower entry value as higher priority in cases of group with entries with identical priority "DESC" were added  <Rule>
        /// ClientInfo.cpp " ORDER BY priority DESC, id" 
        /// ServerListGroup.cpp ");\r\n ORDER BY priority DESC\r\n";
        /// </Rule>
        /// </summary>
        [Preserve]
        public int Priority { get; set; }
        }
}
