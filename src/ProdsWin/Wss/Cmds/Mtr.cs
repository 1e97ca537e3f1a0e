using System;
using System.Linq;
using System.Threading;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using Diag.Database.Models.Network;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Wss.Cmds
{
    /// <summary>
    /// Traceroute plus per-hop ping statistics: one ping per TTL from 1 to 30, then 5 pings to each
    /// hop that answered.
    /// </summary>
    public class Mtr
    {
        /// <summary>
        /// Ping timeout between any two pings
        /// </summary>
        private const int Timeout = 10000;

        /// <summary>
        /// Maximum ttl
        /// </summary>
        private const int MaxTtl = 30;

        /// <summary>
        /// Guards the list of ip addresses and the route count
        /// </summary>
        object _lock = new object();

        /// <summary>
        /// List of all ip address
        /// </summary>
        readonly List<MtrIpAddress> _mtrIpAddresses = new List<MtrIpAddress>();

        /// <summary>
        /// Checks if we are done in case of error
        /// </summary>
        readonly AutoResetEvent _signalDone = new AutoResetEvent(false);

        /// <summary>
        /// Is the traceroute done even if there was error
        /// </summary>
        bool _isTraceRtDone;


        /// <summary>
        /// Host that is being pinged.
        /// </summary>
        public string Host { get; private set; }
        
        /// <summary>
        /// Number of ping replies received so far.
        /// </summary>
        int _routeCount;

        /// <summary>
        /// Number of ping callbacks that have finished all their work.
        /// </summary>
        int _finishedCount;

        /// <summary>
        /// All found ip addresses ordered by ttl.
        /// </summary>
        public List<MtrIpAddress> MtrIpAddresses
        {
            get
            {
                lock(_lock)
                {

                    // Returns a sorted copy taken under the lock, so callers never enumerate the
                    // list while callbacks change it.
                    return _mtrIpAddresses.OrderBy(p => p.Ttl).ToList();
                }
            }
        }

        public Mtr(string host)
        {
            Host = host;
        }

        /// <summary>
        /// Start Sending ping request
        /// </summary>
        /// <returns></returns>
        public Mtr Ping()
        {
            // An empty payload; only the hop reply or the TTL expiry matters here.
            var buffer = new byte[] {};

            // All 30 probes are sent at once instead of one hop at a time; the callbacks arrive in
            // any order.
            for (var ttl = 1; ttl <= MaxTtl; ttl++)
            {
                var pingOptions = new PingOptions(ttl, true);
                var ping = new Ping();
                ping.PingCompleted += PingCompletedCallback;
                ping.SendAsync(Host, Timeout, buffer, pingOptions, new State(ttl, _signalDone));
            }
            // Waits until a callback signals; the count-based paths signal only after all 30
            // probes have been counted.
            _signalDone.WaitOne();
            return this;
        }

        /// <summary>
        /// Save all ip addrssess
        /// </summary>
        /// <returns></returns>
        public Mtr Save(DbWriteCmd dbWrite, string host)
        {
            // Saved in TTL order because the property sorts its copy.
            foreach (var mtrIpAddress in MtrIpAddresses)
            {
                var item = new NetMtrIpAddressCache()
                {
                    Host = host,
                    Ttl = mtrIpAddress.Ttl,
                    IpAddress = mtrIpAddress.IpAddress,
                    DnsName = mtrIpAddress.DnsName,
                    StatusStr = mtrIpAddress.Status.ToString(),
                    RoundtripTime = mtrIpAddress.RoundtripTime,
                    IsValidHost = mtrIpAddress.IsValidHost,
                    LostPercent = mtrIpAddress.LostPercent,
                    Sent = mtrIpAddress.Sent,
                    Received = mtrIpAddress.Received,
                    MaxRoundtripTime = mtrIpAddress.MaxRoundtripTime,
                    MinRoundtripTime = mtrIpAddress.MinRoundtripTime,
                    AvgRoundtripTime = mtrIpAddress.AvgRoundtripTime
                };
                dbWrite.Enqueue(item);
            }

            return this;
        }

        /// <summary>
        /// Execute this method at finish sending pings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PingCompletedCallback(object sender, PingCompletedEventArgs e)
        {
            // Cancelled or failed probes signal at once without incrementing the route count, so
            // Ping() can return before the other probes finish.
            if (e.Cancelled)
            {
                ((State)e.UserState).Event.Set();
                return;
            }

            if (e.Error != null)
            {
                ((State)e.UserState).Event.Set();
                return;
            }

            var reply = e.Reply;
            var state = e.UserState as State;
            // A missing state would leave the wait without a signal from this probe.
            if (state == null)
            {
                return;
            }

            var mtrIpAddress = new MtrIpAddress
            {
                Ttl = state.Etl,
                Status = reply.Status
            };
            // Only Success and TtlExpired replies carry a hop address; other statuses leave
            // IpAddress null.
            switch(reply.Status)
            {
                case IPStatus.Success:
                case IPStatus.TtlExpired:
                    mtrIpAddress.IpAddress = reply.Address.ToString();
                    break;
            }

            // To maintain the Thread safety mechanism as in the case of the Thread pool, also for each thread of AutoResetEvent.
            // There is always only one thread that accesses list.
            lock (_lock)
            {
                _routeCount++;
                if (reply.Status == IPStatus.Success)
                {
                    // Only one Success entry is kept, carrying the smallest TTL seen; later ones,
                    // from TTLs past the destination, are counted but dropped.
                    if (_isTraceRtDone)
                    {
                        var kept = _mtrIpAddresses.First(p => p.Status == IPStatus.Success);
                        if (state.Etl < kept.Ttl)
                        {
                            kept.Ttl = state.Etl;
                        }
                        // The last callback to finish can be a dropped duplicate, so it must signal
                        // here too or Ping() would wait forever.
                        _finishedCount++;
                        if (_finishedCount == MaxTtl)
                        {
                            state.Event.Set();
                        }
                        return;
                    }
                    _isTraceRtDone = true;

                }

                _mtrIpAddresses.Add(mtrIpAddress);
            }

            // Runs outside the lock, because DNS lookup and 5 blocking pings per hop would
            // otherwise serialize every callback.
            mtrIpAddress.SendPings();

            // Check list is Dns resolution complete we can call set to return to main thread.
            lock (_lock)
            {
                // Counted after SendPings, so every hop's statistics are complete before Ping()
                // returns.
                _finishedCount++;
                if (_finishedCount == MaxTtl)
                {
                    state.Event.Set();
                }
            }
        }

        /// <summary>
        /// Keep tracks of which request we are sending
        /// </summary>
        private class State
        {
            /// <summary>
            /// Holds the TTL the probe was sent with; it becomes the hop's Ttl.
            /// </summary>
            public int Etl;
            public AutoResetEvent Event;

            public State(int etl, AutoResetEvent resetEvent)
            {
                Etl = etl;
                Event = resetEvent;
            }
        }
    }
    public class MtrIpAddress
    {
        /// <summary>
        /// Ping timeout
        /// </summary>
        private const int Timeout = 10000;

        /// <summary>
        /// Size of the ping buffer
        /// </summary>
        private const int BufferSize = 64;

        /// <summary>
        /// ttl to reach this node
        /// </summary>
        public int Ttl { get; set; }

        /// <summary>
        /// ip address of of this node
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// dns name of this ip
        /// </summary>
        public string DnsName { get; set; }

        /// <summary>
        /// reply status, 
        /// </summary>
        public IPStatus Status { get; set; }

        /// <summary>
        /// roundtrip for reply
        /// </summary>
        public long RoundtripTime { get; set; }

        /// <summary>
        /// A hop counts as valid when it answered, either as the destination or by TTL expiry.
        /// </summary>
        public bool IsValidHost => Status == IPStatus.Success || Status == IPStatus.TtlExpired;

        public int LostPercent
        {
            get
            {
                if (_stats.Count == 0)
                {
                    return 100;
                }

                // Example: 5 sent with 64 each is 320; 4 answered gives 256; (1 - 256/320) * 100 =
                // 20. The cast truncates toward zero.
                return (int) ((1.00 - (float) Received/(float) Sent) * 100);
            }
        }

        public int Sent
        {
            get
            {
                if (_stats.Count == 0)
                {
                    return 0;
                }

                // Sent and Received add up buffer sizes (64 per ping), not ping counts; only their
                // ratio is meaningful.
                return _stats.Select(stat => stat.Sent).Sum();
            }
        }

        public int Received
        {
            get
            {
                if (_stats.Count == 0)
                {
                    return 0;
                }

                return _stats.Select(stat => stat.Recived).Sum();
            }
        }

        public long MaxRoundtripTime
        {
            get
            {
                if (_stats.Count == 0)
                {
                    return 0;
                }

                return _stats.Select(stat => stat.RoundtripTime).Max();
            }
        }

        public long MinRoundtripTime
        {
            get
            {
                if (_stats.Count == 0)
                {
                    return 0;
                }

                return _stats.Where(stat => stat.Recived > 0).Select(stat => stat.RoundtripTime).DefaultIfEmpty(0).Min();
            }
        }

        public double AvgRoundtripTime
        {
            get
            {
                if (_stats.Count == 0)
                {
                    return 0;
                }

                return _stats.Where(stat => stat.Recived > 0).Select(stat => stat.RoundtripTime).DefaultIfEmpty(0).Average();
            }
        }


        public void SendPings()
        {
            // Hops without an address get no DNS lookup or pings, so their stats stay empty and
            // LostPercent stays 100.
            if (!IsValidHost)
            {
                return;
            }

            SetDnsName();
            Ping();
        }

        /// <summary>
        /// Resolve DNS for ip address.
        /// </summary>
        private void SetDnsName()
        {
            try
            {
                // A lookup failure leaves DnsName null; the error is not recorded.
                var dnsEntry = System.Net.Dns.GetHostByAddress(IpAddress);
                DnsName = dnsEntry.HostName;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// send 5 pings and get stats for that node.
        /// </summary>
        private void Ping()
        {
            var buffer = new byte[BufferSize];

            // Random payload bytes, so the reply is not a fixed pattern.
            new Random().NextBytes(buffer);
            var pingSender = new System.Net.NetworkInformation.Ping();

            var options = new PingOptions {DontFragment = true};

            for (var i = 0; i < 5; i++)
            {
                try
                {
                    var reply = pingSender.Send(IpAddress, Timeout, buffer, options);
                    if (reply == null)
                    {
                        continue;
                    }

                    // Only a successful reply counts as received, and only received round trip
                    // times feed Min and Average.
                    _stats.Add(new MtrPingStat(reply.Status, reply.RoundtripTime, BufferSize, reply.Status == IPStatus.Success ? BufferSize : 0));
                }
                catch
                {
                    // A thrown send is recorded as sent with nothing received and a round trip
                    // time of 0, which MinRoundtripTime and AvgRoundtripTime skip.
                    _stats.Add(new MtrPingStat(IPStatus.Unknown, 0, BufferSize, 0));
                }
            }
        }

        readonly List<MtrPingStat> _stats = new List<MtrPingStat>();
    }

    /// <summary>
    /// Maintain Status of each Ping request
    /// </summary>
    public class MtrPingStat
    {
        /// <summary>
        /// ping status
        /// </summary>
        public IPStatus Status { get; set; }

        /// <summary>
        /// roundtrip time for ping request
        /// </summary>
        public long RoundtripTime { get; set; }

        /// <summary>
        /// number of ping request sent to that host
        /// </summary>
        public int Sent { get; set; }

        /// <summary>
        /// number of reply received from that host
        /// </summary>
        public int Recived { get; set; }

        public MtrPingStat(IPStatus status, long roundtripTime, int sent, int received)
        {
            Status = status;
            RoundtripTime = roundtripTime;
            Sent = sent;
            Recived = received;
        }
    }
}
