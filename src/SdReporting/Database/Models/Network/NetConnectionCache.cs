/*
 * Holds the values of one network connection in plain properties and turns them into a
 * NetConnection Realm object through Create, which copies every property one to one. Each call to
 * Create builds a new object from the values set at that moment.
 */
using Realms;

namespace Diag.Database.Models.Network
{
    public sealed class NetConnectionCache : IRealmObjectCache
    {
        public int ProtocolI { get; set; }
        public string Protocol { get; set; }
        public int StateI { get; set; }
        public string State { get; set; }
        public string LocalAddress { get; set; }
        public int LocalPort { get; set; }
        public int LocalScopeId { get; set; }
        public string RemoteAddress { get; set; }
        public int RemotePort { get; set; }
        public int RemoteScopeId { get; set; }
        public int ProcessId { get; set; }
        /// <summary>
        /// Builds a new NetConnection, so later changes to this cache do not touch objects already
        /// returned, and each call yields a separate object.
        /// </summary>
        public RealmObject Create() => new NetConnection
        {
            ProtocolI = ProtocolI,
            Protocol = Protocol,
            StateI = StateI,
            State = State,
            LocalAddress = LocalAddress,
            LocalPort = LocalPort,
            LocalScopeId = LocalScopeId,
            RemoteAddress = RemoteAddress,
            RemotePort = RemotePort,
            RemoteScopeId = RemoteScopeId,
            ProcessId = ProcessId,
        };
    }
}
