using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Realms;

namespace Diag.Database.Models.Network {
    /// <summary>
    /// Plain cache form of the UDP counters. It has no Realm base class, so it can be filled
    /// outside a Realm and turned into a stored record later.
    /// </summary>
    public sealed class NetUdpStatisticsCache : IRealmObjectCache {


        /// <summary>
        /// The value is handed to the primary key of the created record, so it should be unique
        /// among saved UDP entries.
        /// </summary>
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

        /// <summary>
        /// Returns a new unmanaged record on each call. It is saved only once it is added to a
        /// Realm.
        /// </summary>
        public RealmObject Create() {
            // Copies every field one to one with no checks. A counter added to both classes must
            // also be copied here.
            return new NetUdpStatistics() { Id=Id, 
                DatagramsReceived=DatagramsReceived, 
                DatagramsSent=DatagramsSent, 
                IncomingDatagramsDiscarded=IncomingDatagramsDiscarded, 
                IncomingDatagramsWithErrors=IncomingDatagramsWithErrors};
            }
        }

}
