using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Realms;

namespace Diag.Database.Models.Network {
    /// <summary>
    /// Defines a set of UDP statistics and counters.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class NetUdpStatistics : RealmObject {


        /// <summary>
        /// A key that uniquely identifies a <see cref="NetUdpStatistics"/> entry.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }


        /// <summary>
        /// The number of UDP datagrams that were received.
        /// </summary>
        [Description("The number of UDP datagrams that were received.")]
        public long DatagramsReceived { get; set; }


        /// <summary>
        /// The number of UDP datagrams that were sent.
        /// </summary>
        [Description("The number of UDP datagrams that were sent.")]
        public long DatagramsSent { get; set; }


        /// <summary>
        /// The number of UDP datagrams that were received and discarded because of port errors.
        /// </summary>
        [Description("The number of UDP datagrams that were received and discarded because of port errors.")]
        public long IncomingDatagramsDiscarded { get; set; }


        /// <summary>
        /// The number of UDP datagrams that were received and discarded because of errors other than bad port information.
        /// </summary>
        [Description("The number of UDP datagrams that were received and discarded because of errors other than bad port information.")]
        public long IncomingDatagramsWithErrors { get; set; }


    }
}
