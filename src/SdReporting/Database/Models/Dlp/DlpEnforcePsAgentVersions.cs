/*
 * Holds a version string and its count in a cache object. Create turns it into a new, unmanaged
 * DlpEnforcePsAgentVersions Realm object, copying by name, so both classes must keep matching
 * property sets.
 */
using System;
using Realms;
using System.Xml.Serialization;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsAgentVersionsCache : IRealmObjectCache
    {
        public int Count {  get; set; }
        public string Version {  get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsAgentVersions { 
                Count = Count,
                Version = Version,
            };
        }
    }

    [Realms.Preserve(AllMembers = true)]
    public sealed class DlpEnforcePsAgentVersions : RealmObject
    {
        [Realms.Preserve]
        public int Count {  get; set; }

        [Realms.Preserve]
        public string Version {  get; set; }
    }
}
