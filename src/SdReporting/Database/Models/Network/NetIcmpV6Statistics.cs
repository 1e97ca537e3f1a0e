/*
 * Stores one snapshot of ICMPv6 traffic counters as a Realm object, keyed by a string Id, with
 * each counter held as a long property that carries a Description label. The counters come in
 * received/sent pairs: overall messages and errors, then per-message-type counts, and finally
 * group-membership queries, reports and reductions. The class holds values only. It derives no
 * totals and checks no relation between counters, so whatever code fills a snapshot sets every
 * property itself. Any counter left unset is stored as zero.
 */
using Realms;

namespace Diag.Database.Models.Network
{
    /// <summary>
    /// Realm persists this type's public auto-properties as columns, so renaming or removing one
    /// changes the stored schema and needs a Realm migration for existing databases.
    /// </summary>
    public sealed class NetIcmpV6Statistics : RealmObject
    {
        /// <summary>
        /// Realm requires a primary key to be unique within this type; adding a second snapshot
        /// with an existing Id fails unless the write is an explicit update.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// The Description text is the human-readable label for each counter, so editing it changes
        /// report output but not the stored data.
        /// </summary>
        [Description("The number of ICMPv6 messages received.")]
        public long MessagesReceived { get; set; }

        /// <summary>
        /// The counters are long, not int, so they can go past int's limit of 2,147,483,647 without
        /// wrapping. Cumulative totals on a long-running host can reach that size.
        /// </summary>
        [Description("The number of ICMPv6 messages sent.")]
        public long MessagesSent { get; set; }

        /// <summary>
        /// Error counts are stored beside the message totals but kept independent, so nothing here
        /// keeps ErrorsReceived at or below MessagesReceived.
        /// </summary>
        [Description("The number of ICMPv6 error messages received.")]
        public long ErrorsReceived { get; set; }

        [Description("The number of ICMPv6 error messages sent.")]
        public long ErrorsSent { get; set; }

        /// <summary>
        /// From here on, the counters split the traffic by ICMPv6 message type. Each type has its
        /// own received and sent property.
        /// </summary>
        [Description("The number of ICMPv6 messages received because of a packet having an unreachable address in its destination.")]
        public long DestinationUnreachableMessagesReceived { get; set; }

        [Description("The number of ICMPv6 messages sent because of a packet having an unreachable address in its destination.")]
        public long DestinationUnreachableMessagesSent { get; set; }

        /// <summary>
        /// Packet Too Big exists only in ICMPv6. IPv6 routers do not fragment packets, so they send
        /// this message back to the source instead.
        /// </summary>
        [Description("The number of ICMPv6 Packet Too Big messages received.")]
        public long PacketTooBigMessagesReceived { get; set; }

        [Description("The number of ICMPv6 Packet Too Big messages sent.")]
        public long PacketTooBigMessagesSent { get; set; }

        [Description("The number of ICMPv6 Time Exceeded messages received.")]
        public long TimeExceededMessagesReceived { get; set; }

        [Description("The number of ICMPv6 Time Exceeded messages sent.")]
        public long TimeExceededMessagesSent { get; set; }

        [Description("The number of ICMPv6 Parameter Problem messages received.")]
        public long ParameterProblemsReceived { get; set; }

        [Description("The number of ICMPv6 Parameter Problem messages sent.")]
        public long ParameterProblemsSent { get; set; }

        /// <summary>
        /// A ping sent from this host raises EchoRequestsSent. The answer it gets back raises
        /// EchoRepliesReceived rather than anything in this pair.
        /// </summary>
        [Description("The number of ICMPv6 Echo Request messages received.")]
        public long EchoRequestsReceived { get; set; }

        [Description("The number of ICMPv6 Echo Request messages sent.")]
        public long EchoRequestsSent { get; set; }

        [Description("The number of ICMPv6 Echo Reply messages received.")]
        public long EchoRepliesReceived { get; set; }

        [Description("The number of ICMPv6 Echo Reply messages sent.")]
        public long EchoRepliesSent { get; set; }

        /// <summary>
        /// The router and neighbor solicitation and advertisement counters record IPv6 Neighbor
        /// Discovery, which does the address-resolution work ARP does in IPv4.
        /// </summary>
        [Description("The number of ICMPv6 Router Solicitation messages received.")]
        public long RouterSolicitsReceived { get; set; }

        [Description("The number of ICMPv6 Router Solicitation messages sent.")]
        public long RouterSolicitsSent { get; set; }

        [Description("The number of ICMPv6 Router Advertisement messages received.")]
        public long RouterAdvertisementsReceived { get; set; }

        [Description("The number of ICMPv6 Router Advertisement messages sent.")]
        public long RouterAdvertisementsSent { get; set; }

        /// <summary>
        /// Neighbor solicitations also carry duplicate-address checks, so these counts can grow
        /// even on a host that sends little other traffic.
        /// </summary>
        [Description("The number of ICMPv6 Neighbor Solicitation messages received.")]
        public long NeighborSolicitsReceived { get; set; }

        [Description("The number of ICMPv6 Neighbor Solicitation messages sent.")]
        public long NeighborSolicitsSent { get; set; }

        [Description("The number of ICMPv6 Neighbor Advertisement messages received.")]
        public long NeighborAdvertisementsReceived { get; set; }

        [Description("The number of ICMPv6 Neighbor Advertisement messages sent.")]
        public long NeighborAdvertisementsSent { get; set; }

        /// <summary>
        /// Redirects are sent by routers, so on an ordinary host RedirectsSent normally stays at
        /// zero.
        /// </summary>
        [Description("The number of ICMPv6 Redirect messages received.")]
        public long RedirectsReceived { get; set; }

        [Description("The number of ICMPv6 Redirect messages sent.")]
        public long RedirectsSent { get; set; }

        /// <summary>
        /// Despite the IGMP wording, these three pairs hold the ICMPv6 group-membership counters,
        /// which IPv6 carries inside ICMPv6 rather than IGMP.
        /// </summary>
        [Description("The number of Internet Group management Protocol (IGMP) Group Membership Query messages received.")]
        public long MembershipQueriesReceived { get; set; }

        [Description("The number of Internet Group management Protocol (IGMP) Group Membership Query messages sent.")]
        public long MembershipQueriesSent { get; set; }

        [Description("The number of Internet Group Management Protocol (IGMP) Group Membership Report messages received.")]
        public long MembershipReportsReceived { get; set; }

        [Description("The number of Internet Group Management Protocol (IGMP) Group Membership Report messages sent.")]
        public long MembershipReportsSent { get; set; }

        [Description("The number of Internet Group Management Protocol (IGMP) Group Membership Reduction messages received.")]
        public long MembershipReductionsReceived { get; set; }

        /// <summary>
        /// The type does not enforce the received/sent pairing. A counter added without its partner
        /// would still be persisted, though it would still need the migration that any schema
        /// change does.
        /// </summary>
        [Description("The number of Internet Group Management Protocol (IGMP) Group Membership Reduction messages sent.")]
        public long MembershipReductionsSent { get; set; }
    }
}
