/*
 * Holds a browser extension's details in a plain cache object and turns them into a Realm object.
 * Create builds a new WinBrowserExtension and copies all six string properties across, so it
 * starts with whatever values the cache holds at the time of the call.
 */
using MongoDB.Bson.Serialization.Attributes;
using Realms;
using System;

namespace Diag.Database.Models.Win
{
    /// <summary>The browsers addon cache object.</summary>
    public sealed class WinBrowserExtensionCache : IRealmObjectCache
    {
        public string BrowserName { get; set; }
        public string Name        { get; set; }
        public string Version     { get; set; }
        public string Description { get; set; }
        public string Manifest    { get; set; }
        public string Messages    { get; set; }

        /// <summary>
        /// Each call returns a separate object, so reassigning a cache property afterwards does not
        /// change objects already created.
        /// </summary>
        public RealmObject Create()
        {
            return new WinBrowserExtension
            {
                BrowserName = BrowserName,
                Name        = Name,
                Version     = Version,
                Description = Description,
                Manifest    = Manifest,
                Messages    = Messages
            };
        }
    }

    public sealed class WinBrowserExtension : RealmObject
    {
        public string BrowserName { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        public string Manifest { get; set; }

        public string Messages { get; set; }
    }
}
