/*
 * Pairs a plain cache holder for a browser application with its Realm object: Create copies Name
 * and Version into a new WinBrowserApp.
 */
using MongoDB.Bson.Serialization.Attributes;
using Realms;
using System;

namespace Diag.Database.Models.Win
{
    public sealed class WinBrowserAppCache : IRealmObjectCache
    {
        public string Name    { get; set; }
        public string Version { get; set; }

        public RealmObject Create()
        {
            return new WinBrowserApp {Name = Name, Version = Version};
        }
    }

    public sealed class WinBrowserApp : RealmObject
    {
        public string Name { get; set; }

        public string Version { get; set; }
    }
}
