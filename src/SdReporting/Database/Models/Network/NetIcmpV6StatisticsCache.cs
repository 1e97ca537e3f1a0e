/*
 * Holds one snapshot of ICMPv6 traffic counters as plain settable properties and turns it into a
 * Realm object on request. Callers fill the Id and the 32 long counters, which come in sent and
 * received pairs, each labelled by a Description attribute. They then call Create, which copies Id
 * and every counter into a new NetIcmpV6Statistics and returns it as a RealmObject. The class
 * keeps no other state and does no validation, so whatever values were set, including a null Id or
 * negative counts, are carried over unchanged.
 */
using Realms;

namespace Diag.Database.Models.Network
{
    /// <summary>
    /// This is a plain sealed class rather than a RealmObject, so an instance is not bound to any
    /// Realm and can be filled without a Realm transaction. Only the object that Create builds is
    /// the Realm-side form.
    /// </summary>
    public sealed class NetIcmpV6StatisticsCache : IRealmObjectCache
    {
        /// <summary>
        /// Copied as-is into the Id of the created object. Nothing here generates, checks or trims
        /// it, so a null or duplicate value passes straight through, and any uniqueness must be
        /// handled wherever the created object is stored.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Each counter is one half of a Received/Sent pair of longs, with a Description attribute
        /// carrying its readable text. Adding a counter means adding it both here and to the
        /// initializer in Create; otherwise its value is silently left out of the created object.
        /// </summary>
        [Description("The number of ICMPv6 messages received because of a packet having an unreachable address in its destination.")]
        public long DestinationUnreachableMessagesReceived { get; set; }

        [Description("The number of ICMPv6 messages sent because of a packet having an unreachable address in its destination.")]
        public long DestinationUnreachableMessagesSent { get; set; }

        [Description("The number of ICMPv6 Echo Reply messages received.")]
        public long EchoRepliesReceived { get; set; }

        [Description("The number of ICMPv6 Echo Reply messages sent.")]
        public long EchoRepliesSent { get; set; }

        [Description("The number of ICMPv6 Echo Request messages received.")]
        public long EchoRequestsReceived { get; set; }

        [Description("The number of ICMPv6 Echo Request messages sent.")]
        public long EchoRequestsSent { get; set; }

        [Description("The number of ICMPv6 error messages received.")]
        public long ErrorsReceived { get; set; }

        [Description("The number of ICMPv6 error messages sent.")]
        public long ErrorsSent { get; set; }

        [Description("The number of Internet Group management Protocol (IGMP) Group Membership Query messages received.")]
        public long MembershipQueriesReceived { get; set; }

        [Description("The number of Internet Group management Protocol (IGMP) Group Membership Query messages sent.")]
        public long MembershipQueriesSent { get; set; }

        [Description("The number of Internet Group Management Protocol (IGMP) Group Membership Reduction messages received.")]
        public long MembershipReductionsReceived { get; set; }

        [Description("The number of Internet Group Management Protocol (IGMP) Group Membership Reduction messages sent.")]
        public long MembershipReductionsSent { get; set; }

        [Description("The number of Internet Group Management Protocol (IGMP) Group Membership Report messages received.")]
        public long MembershipReportsReceived { get; set; }

        [Description("The number of Internet Group Management Protocol (IGMP) Group Membership Report messages sent.")]
        public long MembershipReportsSent { get; set; }

        /// <summary>
        /// These two totals are stored exactly as given. Nothing here checks them against the
        /// per-type counters, so they need not equal any sum of those.
        /// </summary>
        [Description("The number of ICMPv6 messages received.")]
        public long MessagesReceived { get; set; }

        [Description("The number of ICMPv6 messages sent.")]
        public long MessagesSent { get; set; }

        [Description("The number of ICMPv6 Neighbor Advertisement messages received.")]
        public long NeighborAdvertisementsReceived { get; set; }

        [Description("The number of ICMPv6 Neighbor Advertisement messages sent.")]
        public long NeighborAdvertisementsSent { get; set; }

        [Description("The number of ICMPv6 Neighbor Solicitation messages received.")]
        public long NeighborSolicitsReceived { get; set; }

        [Description("The number of ICMPv6 Neighbor Solicitation messages sent.")]
        public long NeighborSolicitsSent { get; set; }

        [Description("The number of ICMPv6 Packet Too Big messages received.")]
        public long PacketTooBigMessagesReceived { get; set; }

        [Description("The number of ICMPv6 Packet Too Big messages sent.")]
        public long PacketTooBigMessagesSent { get; set; }

        [Description("The number of ICMPv6 Parameter Problem messages received.")]
        public long ParameterProblemsReceived { get; set; }

        [Description("The number of ICMPv6 Parameter Problem messages sent.")]
        public long ParameterProblemsSent { get; set; }

        [Description("The number of ICMPv6 Redirect messages received.")]
        public long RedirectsReceived { get; set; }

        [Description("The number of ICMPv6 Redirect messages sent.")]
        public long RedirectsSent { get; set; }

        [Description("The number of ICMPv6 Router Advertisement messages received.")]
        public long RouterAdvertisementsReceived { get; set; }

        [Description("The number of ICMPv6 Router Advertisement messages sent.")]
        public long RouterAdvertisementsSent { get; set; }

        [Description("The number of ICMPv6 Router Solicitation messages received.")]
        public long RouterSolicitsReceived { get; set; }

        [Description("The number of ICMPv6 Router Solicitation messages sent.")]
        public long RouterSolicitsSent { get; set; }

        [Description("The number of ICMPv6 Time Exceeded messages received.")]
        public long TimeExceededMessagesReceived { get; set; }

        [Description("The number of ICMPv6 Time Exceeded messages sent.")]
        public long TimeExceededMessagesSent { get; set; }

        /// <summary>
        /// Builds a fresh object on each call, so two calls give two separate objects with equal
        /// values. The returned object holds the values as they were at call time, and later
        /// changes to this cache do not reach it because longs and strings are copied by value or
        /// are immutable.
        /// </summary>
        public RealmObject Create()
        {
            // Example: a cache with an Id, EchoRequestsSent = 4 and EchoRepliesReceived = 4, and
            // nothing else set, yields an object with those same three values. Every other counter
            // is explicitly assigned 0, because unset long properties here default to 0.
            return new NetIcmpV6Statistics
            {
                Id = Id,
                DestinationUnreachableMessagesReceived = DestinationUnreachableMessagesReceived,
                DestinationUnreachableMessagesSent = DestinationUnreachableMessagesSent,
                EchoRepliesReceived = EchoRepliesReceived,
                EchoRepliesSent = EchoRepliesSent,
                EchoRequestsReceived = EchoRequestsReceived,
                EchoRequestsSent = EchoRequestsSent,
                ErrorsReceived = ErrorsReceived,
                ErrorsSent = ErrorsSent,
                MembershipQueriesReceived = MembershipQueriesReceived,
                MembershipQueriesSent = MembershipQueriesSent,
                MembershipReductionsReceived = MembershipReductionsReceived,
                MembershipReductionsSent = MembershipReductionsSent,
                MembershipReportsReceived = MembershipReportsReceived,
                MembershipReportsSent = MembershipReportsSent,
                MessagesReceived = MessagesReceived,
                MessagesSent = MessagesSent,
                NeighborAdvertisementsReceived = NeighborAdvertisementsReceived,
                NeighborAdvertisementsSent = NeighborAdvertisementsSent,
                NeighborSolicitsReceived = NeighborSolicitsReceived,
                NeighborSolicitsSent = NeighborSolicitsSent,
                PacketTooBigMessagesReceived = PacketTooBigMessagesReceived,
                PacketTooBigMessagesSent = PacketTooBigMessagesSent,
                ParameterProblemsReceived = ParameterProblemsReceived,
                ParameterProblemsSent = ParameterProblemsSent,
                RedirectsReceived = RedirectsReceived,
                RedirectsSent = RedirectsSent,
                RouterAdvertisementsReceived = RouterAdvertisementsReceived,
                RouterAdvertisementsSent = RouterAdvertisementsSent,
                RouterSolicitsReceived = RouterSolicitsReceived,
                RouterSolicitsSent = RouterSolicitsSent,
                TimeExceededMessagesReceived = TimeExceededMessagesReceived,
                TimeExceededMessagesSent = TimeExceededMessagesSent
            };
        }
    }
}
