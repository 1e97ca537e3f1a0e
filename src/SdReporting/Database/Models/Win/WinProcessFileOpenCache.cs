/*
 * Holds the five values of a WinProcessFileOpen as plain auto-properties. Create builds a new
 * WinProcessFileOpen with those values copied over, and this code does not add the result to any
 * Realm.
 */
using MongoDB.Bson;
using Realms;
using PropertyChanged;
using System.Runtime.CompilerServices;
using Diag.Database.Models.Win;
using Realms.Weaving;

namespace Diag.Database.Models.Win
{
    public sealed class WinProcessFileOpenCache : IRealmObjectCache
    {
        public int HandleId { get; set; }
        public string ObjectName { get; set; }
        public int ObjectTypeI { get; set; }
        public string ObjectTypeStr { get; set; }
        public int OwnerPid { get; set; }

        public RealmObject Create() => new WinProcessFileOpen()
        {
            HandleId = HandleId,
            ObjectName = ObjectName,
            ObjectTypeI = ObjectTypeI,
            ObjectTypeStr = ObjectTypeStr,
            OwnerPid = OwnerPid
        };
    }
}
