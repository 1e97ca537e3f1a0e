using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.XPath;
using Realms;

namespace Diag.Database.Models.Network {
    /// <summary>
    /// Defines a set of TCP statistics and counters. 
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class NetTcpStatistics : RealmObject {


        /// <summary>
        /// A key that uniquely identifies a <see cref="NetTcpStatistics"/> entry.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }


        /// <summary>
        /// The number of accepted TCP connection requests.
        /// </summary>
        [Description("The number of accepted TCP connection requests.")]
        public long ConnectionsAccepted { get; set; }


        /// <summary>
        /// The number of TCP connection requests made by clients.
        /// </summary>
        [Description("The number of TCP connection requests made by clients.")]
        public long ConnectionsInitiated { get; set; }


        /// <summary>
        /// The total number of TCP connections established.
        /// </summary>
        [Description("The total number of TCP connections established.")]
        public long CumulativeConnections { get; set; }


        /// <summary>
        /// The number of current TCP connections.
        /// </summary>
        [Description("The number of current TCP connections.")]
        public long CurrentConnections { get; set; }


        /// <summary>
        /// The number of TCP errors received.
        /// </summary>
        [Description("The number of TCP errors received.")]
        public long ErrorsReceived { get; set; }


        /// <summary>
        /// The number of failed TCP connection attempts.
        /// </summary>
        [Description("The number of failed TCP connection attempts.")]
        public long FailedConnectionAttempts { get; set; }


        /// <summary>
        /// The maximum number of supported TCP connections.
        /// </summary>
        [Description("The maximum number of supported TCP connections.")]
        public long MaximumConnections { get; set; }


        /// <summary>
        /// The maximum retransmission time-out value for TCP segments.
        /// </summary>
        [Description("The maximum retransmission time-out value for TCP segments.")]
        public long MaximumTransmissionTimeout { get; set; }


        /// <summary>
        /// The minimum retransmission time-out value for TCP segments.
        /// </summary>
        [Description("The minimum retransmission time-out value for TCP segments.")]
        public long MinimumTransmissionTimeout { get; set; }


        /// <summary>
        /// The number of RST packets received by TCP connections.
        /// </summary>
        [Description("The number of RST packets received by TCP connections.")]
        public long ResetConnections { get; set; }


        /// <summary>
        /// The number of TCP segments sent with the reset flag set.
        /// </summary>
        [Description("The number of TCP segments sent with the reset flag set.")]
        public long ResetsSent { get; set; }


        /// <summary>
        /// The number of TCP segments received.
        /// </summary>
        [Description("The number of TCP segments received.")]
        public long SegmentsReceived { get; set; }


        /// <summary>
        /// The number of TCP segments re-sent.
        /// </summary>
        [Description("The number of TCP segments re-sent.")]
        public long SegmentsResent { get; set; }


        /// <summary>
        /// The number of TCP segments sent.
        /// </summary>
        [Description("The number of TCP segments sent.")]
        public long SegmentsSent { get; set; }


    }
}
