/*
 * Gathers one scan's status, timing, logging flag, description and component names outside Realm,
 * then Create builds an SdScan from them.
 */
using Realms;
using System;
using System.Collections.Generic;

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdScanCache : IRealmObjectCache
    {
        public int Id { get; set; }
        public string StatusStr { get; set; }
        public long LogSeconds { get; set; }
        public DateTimeOffset LogStart { get; set; }
        public DateTimeOffset LogStop { get; set; }
        public long ScanSeconds { get; set; }
        public DateTimeOffset ScanStart { get; set; }
        public DateTimeOffset ScanStop { get; set; }
        public bool IsLogging { get; set; }
        public string Description { get; set; }

        public RealmObject Create()
        {
            var scan = new SdScan
            {
                Id = Id,
                StatusStr = StatusStr,
                LogSeconds = LogSeconds,
                LogStart = LogStart,
                LogStop = LogStop,
                ScanSeconds = ScanSeconds,
                ScanStart = ScanStart,
                ScanStop = ScanStop,
                IsLogging = IsLogging,
                Description = Description,
            };
            // Components are added one by one into scan.Components rather than assigned;
            // duplicates are kept and an empty list adds nothing.
            foreach (var component in Components)
            {
                scan.Components.Add(component);
            }
            return scan;
        }

        /// <summary>
        /// Starts empty and cannot be replaced, so callers fill it through Add before Create is
        /// called.
        /// </summary>
        public IList<string> Components { get; } = new List<string>();
    }
}
