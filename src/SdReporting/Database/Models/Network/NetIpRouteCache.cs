/*
 * Holds one IP route entry as a plain cache object and converts it, through Create, into a
 * NetIpRoute Realm model by copying its seven properties unchanged. The cache carries no
 * identifier field, so nothing here sets a key on the produced object.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Text.Unicode;
using System.Xml.Schema;
using Diag.Database;
using MongoDB.Bson.IO;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Network
{
    public sealed class NetIpRouteCache : IRealmObjectCache
    {
        public string Protocol { get; set; }
         
        public string Destination { get; set; }
        
        public string NetMask { get; set; }
        
        public string NextHop { get; set; }

        public int InterfaceIndex { get; set; }
        
        public string RoutingProtocolStr { get; set; }
        
        public string RoutingProtocolFullStr { get; set; }
        
        public Realms.RealmObject Create()
        {
            // Each call returns a new unmanaged instance; null or empty strings and a zero
            // interface index are copied as they are, with no checks.
            return new NetIpRoute()
            {
                Protocol = Protocol, 
                Destination = Destination, 
                NetMask = NetMask, 
                NextHop = NextHop, 
                InterfaceIndex = InterfaceIndex,
                RoutingProtocolStr = RoutingProtocolStr,
                RoutingProtocolFullStr = RoutingProtocolFullStr
            };
        }
    }
}
