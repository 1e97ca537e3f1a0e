/*
 * Plain holder for one registry key's fields, whose Create builds a WinRegKey carrying the same
 * values for storage.
 */
using System;

using Realms;

namespace Diag.Database.Models.Win {
    public sealed class WinRegKeyCache : IRealmObjectCache {
        public string Id { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public string OsRedirection { get; set; }
        public string ParentId { get; set; }
        public DateTimeOffset LastModified { get; set; }
        public bool IsPresent { get; set; }
        public bool IsAllSubkeysCollected { get; set; }
        public bool IsAllValuesCollected { get; set; }
        /// <summary>
        /// The error is kept both as a number and as text, and Create copies both.
        /// </summary>
        public int ErrorI { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Returns a new object on each call, so calling it twice yields two separate records with
        /// equal values rather than one shared instance.
        /// </summary>
        public RealmObject Create() {
            return new WinRegKey() {
                Id = Id,
                Path = Path,
                Name = Name,
                OsRedirection = OsRedirection,
                ParentId = ParentId,
                LastModified = LastModified,
                IsPresent = IsPresent,
                IsAllSubkeysCollected = IsAllSubkeysCollected,
                IsAllValuesCollected = IsAllValuesCollected,
                ErrorI = ErrorI,
                Error = Error
            };
        }
    }
}
