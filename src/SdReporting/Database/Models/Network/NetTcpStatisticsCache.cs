/*
 * Holds one snapshot of TCP counters as plain properties and turns it into a NetTcpStatistics
 * object through Create. The counters are longs, and each one carries a Description giving its
 * meaning. Id is a string whose role is not set here. Create copies Id and all fourteen counters
 * in a single object initializer.
 */
using Realms;
using PropertyChanged;

namespace Diag.Database.Models.Network {
   /// <summary>
   /// Only the holder side is defined here. Create returns its result typed as RealmObject, so
   /// callers receive the NetTcpStatistics through the base class.
   /// </summary>
   public sealed class NetTcpStatisticsCache: IRealmObjectCache {
      /// <summary>
      /// Copied as is by Create. Nothing here generates it or checks that it is unique or non-null.
      /// </summary>
      public string Id                               { get; set;}
      /// <summary>
      /// The Description texts exist only as attribute metadata and Create does not copy them. A
      /// new counter needs both its own Description and a line in Create.
      /// </summary>
      [Description ("The number of accepted TCP connection requests.")]
      public long ConnectionsAccepted                { get; set;}
      [Description ("The number of TCP connection requests made by clients.")]
      public long ConnectionsInitiated               { get; set;}
      [Description ("The total number of TCP connections established.")]
      public long CumulativeConnections              { get; set;}
      [Description ("The number of current TCP connections.")]
      public long CurrentConnections                 { get; set;}
      [Description ("The number of TCP errors received.")]
      public long ErrorsReceived                     { get; set;}      
      [Description ("The number of failed TCP connection attempts.")]
      public long FailedConnectionAttempts           { get; set;}      
      [Description ("The maximum number of supported TCP connections.")]
      public long MaximumConnections                 { get; set;}      
      /// <summary>
      /// The two time-out values are copied as raw longs, and no unit is given or converted here.
      /// </summary>
      [Description ("The maximum retransmission time-out value for TCP segments.")]
      public long MaximumTransmissionTimeout         { get; set;}      
      [Description ("The minimum retransmission time-out value for TCP segments.")]
      public long MinimumTransmissionTimeout         { get; set;}      
      [Description ("The number of RST packets received by TCP connections.")]
      public long ResetConnections                   { get; set;}      
      [Description ("The number of TCP segments sent with the reset flag set.")]
      public long ResetsSent                         { get; set;}      
      [Description ("The number of TCP segments received.")]
      public long SegmentsReceived                   { get; set;}      
      [Description ("The number of TCP segments re-sent.")]
      public long SegmentsResent                     { get; set;}      
      [Description ("The number of TCP segments sent.")]
      public long SegmentsSent                       { get; set;}


      /// <summary>
      /// Assigns each property of the new object from the property of the same name here, so a
      /// counter left out of this list arrives as 0.
      /// </summary>
      public RealmObject Create() => new NetTcpStatistics() {
         Id                               = Id                              ,
         ConnectionsAccepted              = ConnectionsAccepted             ,
         ConnectionsInitiated             = ConnectionsInitiated            ,
         CumulativeConnections            = CumulativeConnections           ,
         CurrentConnections               = CurrentConnections              ,
         ErrorsReceived                   = ErrorsReceived                  ,
         FailedConnectionAttempts         = FailedConnectionAttempts        ,
         MaximumConnections               = MaximumConnections              ,
         MaximumTransmissionTimeout       = MaximumTransmissionTimeout      ,
         MinimumTransmissionTimeout       = MinimumTransmissionTimeout      ,
         ResetConnections                 = ResetConnections                ,
         ResetsSent                       = ResetsSent                      ,
         SegmentsReceived                 = SegmentsReceived                ,
         SegmentsResent                   = SegmentsResent                  ,
         SegmentsSent                     = SegmentsSent                    ,
      };
   }
}
