/*
 * Holds one snapshot of IP-level global statistics in two shapes: a plain cache class whose
 * properties can be filled without any Realm involvement, and a Realm-persisted model with the
 * same property names and types. The cache's Create method copies every property, key included,
 * into a new model instance and returns it typed as RealmObject, so callers can work through
 * IRealmObjectCache without knowing the concrete model. The returned object is unmanaged until a
 * caller adds it to a Realm. The two classes must be kept in step: a property added to one but not
 * mapped in Create never reaches the stored object.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Network
{
    /// <summary>
    /// Plain copy of the statistics with no Realm base class and no persistence attributes, so its
    /// properties are ordinary auto-properties that can be set freely before conversion.
    /// </summary>
    public sealed class NetIpGlobalStatisticsCache: IRealmObjectCache
    {
         
        /// <summary>
        /// Copied unchanged into the persisted model's primary key, so two cache instances with the
        /// same Id describe the same stored record; nothing in this class generates or checks the
        /// value.
        /// </summary>
        public string Id { get; set; }
        
        /// <summary>
        /// These descriptions repeat the ones on the persisted model word for word, so both shapes
        /// label each value identically.
        /// </summary>
        [Description("The default time-to-live (TTL) value for IP packets.")]
        public int DefaultTtl { get; set; }
        
        [Description("Specifies whether IP packet forwarding is enabled.")]
        public bool ForwardingEnabled { get; set; }
        
        [Description("The number of network interfaces.")]
        public int NumberOfInterfaces { get; set; }
        
        [Description("The number of IP addresses assigned to the local computer.")]
        public int NumberOfIPAddresses { get; set; }
        
        [Description("the number of routes in the IP routing table.")]
        public int NumberOfRoutes { get; set; }
        
        /// <summary>
        /// The packet and reassembly figures are long while the TTL, interface, address and route
        /// figures are int, matching the persisted model's types exactly so Create needs no
        /// conversions.
        /// </summary>
        [Description("The number of outbound IP packets.")]
        public long OutputPacketRequests { get; set; }
        
        [Description("The number of routes that have been discarded from the routing table.")]
        public long OutputPacketRoutingDiscards { get; set; }
        
        [Description("The number of transmitted IP packets that have been discarded.")]
        public long OutputPacketsDiscarded { get; set; }
        
        [Description("The number of IP packets for which the local computer could not determine a route to the destination address.")]
        public long OutputPacketsWithNoRoute { get; set; }
        
        [Description("The number of IP packets that could not be fragmented.")]
        public long PacketFragmentFailures { get; set; }
        
        [Description("The number of IP packets that required reassembly.")]
        public long PacketReassembliesRequired { get; set; }
        
        [Description("The number of IP packets that were not successfully reassembled.")]
        public long PacketReassemblyFailures { get; set; }
        
        /// <summary>
        /// Unlike its neighbours this is a time limit rather than a running count, though it shares
        /// the long type; this code fixes no unit for it.
        /// </summary>
        [Description("The maximum amount of time within which all fragments of an IP packet must arrive.")]
        public long PacketReassemblyTimeout { get; set; }
        
        [Description("The number of IP packets fragmented.")]
        public long PacketsFragmented { get; set; }
        
        [Description("The number of IP packets reassembled.")]
        public long PacketsReassembled { get; set; }
        
        [Description("The number of IP packets received.")]
        public long ReceivedPackets { get; set; }
        
        [Description("The number of IP packets delivered.")]
        public long ReceivedPacketsDelivered { get; set; }
        
        [Description("The number of IP packets that have been received and discarded.")]
        public long ReceivedPacketsDiscarded { get; set; }
        
        [Description("The number of IP packets forwarded.")]
        public long ReceivedPacketsForwarded { get; set; }
        
        [Description("The number of IP packets with address errors that were received.")]
        public long ReceivedPacketsWithAddressErrors { get; set; }
        
        [Description("The number of IP packets with header errors that were received.")]
        public long ReceivedPacketsWithHeadersErrors { get; set; } 
        
        [Description("The number of IP packets received on the local machine with an unknown protocol in the header.")]
        public long ReceivedPacketsWithUnknownProtocol { get; set; }
        
        /// <summary>
        /// Builds a fresh model instance by copying each property one-for-one; nothing is
        /// validated, summed or transformed, so zero and null values pass through as they are. Each
        /// call returns a new unmanaged object, so adding two results with the same Id to one Realm
        /// fails on the duplicate primary key unless the caller writes in update mode.
        /// </summary>
        public RealmObject Create()
        {
            // This initializer lists every property of the cache; a new statistic must be added to
            // both classes and to this list, or it stays at its default value in the stored
            // object.
            return new NetIpGlobalStatistics()
            {
                Id = Id,
                DefaultTtl = DefaultTtl,
                ForwardingEnabled = ForwardingEnabled,
                NumberOfInterfaces = NumberOfInterfaces,
                NumberOfIPAddresses = NumberOfIPAddresses,
                NumberOfRoutes = NumberOfRoutes,
                OutputPacketRequests = OutputPacketRequests,
                OutputPacketRoutingDiscards = OutputPacketRoutingDiscards,
                OutputPacketsDiscarded = OutputPacketsDiscarded,
                OutputPacketsWithNoRoute = OutputPacketsWithNoRoute,
                PacketFragmentFailures = PacketFragmentFailures,
                PacketReassembliesRequired = PacketReassembliesRequired,
                PacketReassemblyFailures = PacketReassemblyFailures,
                PacketReassemblyTimeout = PacketReassemblyTimeout,
                PacketsFragmented = PacketsFragmented,
                PacketsReassembled = PacketsReassembled,
                ReceivedPackets = ReceivedPackets,
                ReceivedPacketsDelivered = ReceivedPacketsDelivered,
                ReceivedPacketsDiscarded = ReceivedPacketsDiscarded,
                ReceivedPacketsForwarded = ReceivedPacketsForwarded,
                ReceivedPacketsWithAddressErrors = ReceivedPacketsWithAddressErrors,
                ReceivedPacketsWithHeadersErrors = ReceivedPacketsWithHeadersErrors,
                ReceivedPacketsWithUnknownProtocol = ReceivedPacketsWithUnknownProtocol

            };
        }
    }

    /// <summary>
    /// Persisted Realm model for the same statistics; Preserve with AllMembers keeps every member
    /// from being removed by a linker that would otherwise treat the properties as unused.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class NetIpGlobalStatistics: RealmObject
    {
        /// <summary>
        /// Primary key: Realm keeps at most one object of this type per Id value, so a later
        /// snapshot with the same Id can replace an earlier one when written in update mode.
        /// DoNotNotify, applied to every persisted property here, excludes the property from
        /// PropertyChanged weaving.
        /// </summary>
        [PrimaryKey, Preserve, DoNotNotify]
        public string Id { get; set; }
        
        [Description("The default time-to-live (TTL) value for IP packets."), Preserve, DoNotNotify]
        public int DefaultTtl { get; set; }
        
        [Description("Specifies whether IP packet forwarding is enabled."), Preserve, DoNotNotify]
        public bool ForwardingEnabled { get; set; }
        
        [Description("The number of network interfaces."), Preserve, DoNotNotify]
        public int NumberOfInterfaces { get; set; }
        
        [Description("The number of IP addresses assigned to the local computer."), Preserve, DoNotNotify]
        public int NumberOfIPAddresses { get; set; }
        
        [Description("the number of routes in the IP routing table."), Preserve, DoNotNotify]
        public int NumberOfRoutes { get; set; }
        
        [Description("The number of outbound IP packets."), Preserve, DoNotNotify]
        public long OutputPacketRequests { get; set; }
        
        [Description("The number of routes that have been discarded from the routing table."), Preserve, DoNotNotify]
        public long OutputPacketRoutingDiscards { get; set; }
        
        [Description("The number of transmitted IP packets that have been discarded."), Preserve, DoNotNotify]
        public long OutputPacketsDiscarded { get; set; }
        
        [Description("The number of IP packets for which the local computer could not determine a route to the destination address."), Preserve, DoNotNotify]
        public long OutputPacketsWithNoRoute { get; set; }
        
        [Description("The number of IP packets that could not be fragmented."), Preserve, DoNotNotify]
        public long PacketFragmentFailures { get; set; }
        
        [Description("The number of IP packets that required reassembly."), Preserve, DoNotNotify]
        public long PacketReassembliesRequired { get; set; }
        
        [Description("The number of IP packets that were not successfully reassembled."), Preserve, DoNotNotify]
        public long PacketReassemblyFailures { get; set; }
        
        [Description("The maximum amount of time within which all fragments of an IP packet must arrive."), Preserve, DoNotNotify]
        public long PacketReassemblyTimeout { get; set; }
        
        [Description("The number of IP packets fragmented."), Preserve, DoNotNotify]
        public long PacketsFragmented { get; set; }
        
        [Description("The number of IP packets reassembled."), Preserve, DoNotNotify]
        public long PacketsReassembled { get; set; }
        
        [Description("The number of IP packets received."), Preserve, DoNotNotify]
        public long ReceivedPackets { get; set; }
        
        [Description("The number of IP packets delivered."), Preserve, DoNotNotify]
        public long ReceivedPacketsDelivered { get; set; }
        
        [Description("The number of IP packets that have been received and discarded."), Preserve, DoNotNotify]
        public long ReceivedPacketsDiscarded { get; set; }
        
        [Description("The number of IP packets forwarded."), Preserve, DoNotNotify]
        public long ReceivedPacketsForwarded { get; set; }
        
        [Description("The number of IP packets with address errors that were received."), Preserve, DoNotNotify]
        public long ReceivedPacketsWithAddressErrors { get; set; }
        
        [Description("The number of IP packets with header errors that were received."), Preserve, DoNotNotify]
        public long ReceivedPacketsWithHeadersErrors { get; set; }
        
        [Description("The number of IP packets received on the local machine with an unknown protocol in the header."), Preserve, DoNotNotify]
        public long ReceivedPacketsWithUnknownProtocol { get; set; }
        
        /// <summary>
        /// Realm needs a public parameterless constructor to materialize stored objects; Preserve
        /// keeps a linker from removing this empty constructor.
        /// </summary>
        [Preserve]
        public NetIpGlobalStatistics()
        {
        }
    }
}
