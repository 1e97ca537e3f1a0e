/*
 * Stores one snapshot of ICMPv4 traffic counters as a Realm object. Each counter is a sent or
 * received tally for one ICMP message kind, and the Id property identifies the snapshot.
 * DoNotNotify on every property stops the PropertyChanged weaver from adding change notifications
 * to its setter. The Description text on each counter gives a readable label for that value.
 */
using Realms;
using PropertyChanged;

namespace Diag.Database.Models.Network
{
    /// <summary>
    /// Realm persists the public auto-properties of a RealmObject subclass. Being sealed, this
    /// model cannot be extended with further stored fields through inheritance.
    /// </summary>
    public sealed class NetIcmpV4Statistics : RealmObject
    {
        /// <summary>
        /// Realm allows only one stored object per primary key value. Realm also rejects changing
        /// this value once the object is managed, so set Id before adding the object.
        /// </summary>
        [PrimaryKey, DoNotNotify]
        public string Id { get; set; }

        /// <summary>
        /// Counters are 64-bit and start at zero on a new object until assigned. The property names
        /// match the members of .NET's IcmpV4Statistics type.
        /// </summary>
        [Description("The number of ICMPv4 Address Mask Reply messages that were received."), DoNotNotify]
        public long AddressMaskRepliesReceived { get; set; }

        [Description("The number of ICMPv4 Address Mask Reply messages that were sent."), DoNotNotify]
        public long AddressMaskRepliesSent { get; set; }

        [Description("The number of ICMPv4 Address Mask Request messages that were received."), DoNotNotify]
        public long AddressMaskRequestsReceived { get; set; }

        [Description("The number of ICMPv4 Address Mask Request messages that were sent."), DoNotNotify]
        public long AddressMaskRequestsSent { get; set; }

        /// <summary>
        /// Counts Destination Unreachable messages, which report that a packet's destination could
        /// not be reached.
        /// </summary>
        [Description("The number of ICMPv4 messages that were received because of a packet having an unreachable address in its destination."), DoNotNotify]
        public long DestinationUnreachableMessagesReceived { get; set; }

        [Description("The number of ICMPv4 messages that were sent because of a packet having an unreachable address in its destination."), DoNotNotify]
        public long DestinationUnreachableMessagesSent { get; set; }

        [Description("The number of ICMPv4 Echo Reply messages that were received."), DoNotNotify]
        public long EchoRepliesReceived { get; set; }

        [Description("The number of ICMPv4 Echo Reply messages that were sent."), DoNotNotify]
        public long EchoRepliesSent { get; set; }

        [Description("The number of ICMPv4 Echo Request messages that were received."), DoNotNotify]
        public long EchoRequestsReceived { get; set; }

        [Description("The number of ICMPv4 Echo Request messages that were sent."), DoNotNotify]
        public long EchoRequestsSent { get; set; }

        /// <summary>
        /// Counts error-class ICMPv4 messages as one total, apart from the per-kind counters around
        /// it.
        /// </summary>
        [Description("The number of ICMPv4 error messages that were received."), DoNotNotify]
        public long ErrorsReceived { get; set; }

        [Description("The number of ICMPv4 error messages that were sent."), DoNotNotify]
        public long ErrorsSent { get; set; }

        /// <summary>
        /// This total counts every ICMP message received, regardless of its kind.
        /// </summary>
        [Description("The number of Internet Control Message Protocol messages that were received."), DoNotNotify]
        public long MessagesReceived { get; set; }

        [Description("The number of ICMPv4 messages that were sent."), DoNotNotify]
        public long MessagesSent { get; set; }

        [Description("The number of ICMPv4 Parameter Problem messages that were received."), DoNotNotify]
        public long ParameterProblemsReceived { get; set; }

        [Description("The number of ICMPv4 Parameter Problem messages that were sent."), DoNotNotify]
        public long ParameterProblemsSent { get; set; }

        [Description("The number of ICMPv4 Redirect messages that were received."), DoNotNotify]
        public long RedirectsReceived { get; set; }

        [Description("The the number of ICMPv4 Redirect messages that were sent."), DoNotNotify]
        public long RedirectsSent { get; set; }

        /// <summary>
        /// Source Quench messages are the ICMPv4 flow-control kind and are tallied in their own
        /// pair of counters.
        /// </summary>
        [Description("The number of ICMPv4 Source Quench messages that were received."), DoNotNotify]
        public long SourceQuenchesReceived { get; set; }

        [Description("The number of ICMPv4 Source Quench messages that were sent."), DoNotNotify]
        public long SourceQuenchesSent { get; set; }

        [Description("The number of ICMPv4 Time Exceeded messages that were received."), DoNotNotify]
        public long TimeExceededMessagesReceived { get; set; }

        [Description("The number of ICMPv4 Time Exceeded messages that were sent."), DoNotNotify]
        public long TimeExceededMessagesSent { get; set; }

        [Description("The number of ICMPv4 Timestamp Reply messages that were received."), DoNotNotify]
        public long TimestampRepliesReceived { get; set; }

        [Description("The number of ICMPv4 Timestamp Reply messages that were sent."), DoNotNotify]
        public long TimestampRepliesSent { get; set; }

        /// <summary>
        /// The Timestamp request and reply counters close the set, so each message kind is covered
        /// by a sent and a received pair.
        /// </summary>
        [Description("The number of ICMPv4 Timestamp Request messages that were received."), DoNotNotify]
        public long TimestampRequestsReceived { get; set; }

        [Description("The number of ICMPv4 Timestamp Request messages that were sent."), DoNotNotify]
        public long TimestampRequestsSent { get; set; }
    }
}
