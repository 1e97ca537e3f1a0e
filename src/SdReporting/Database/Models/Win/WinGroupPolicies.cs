/*
 * Pairs a plain holder for one group-policy file value with its stored Realm form. The holder's
 * Create copies all six fields into a new record that is not yet in any realm.
 */
using System;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinGroupPolicyFileValueCache : IRealmObjectCache
    {
        public string KeyPath { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public string Expanded { get; set; }
        public string Source { get; set; }
        public string SourceId { get; set; }

        public RealmObject Create()
        {
            return new WinGroupPolicyFileValue() { KeyPath = KeyPath, Type = Type, Value = Value, Expanded = Expanded, Source = Source, SourceId = SourceId };
        }
    }

    public sealed class WinGroupPolicyFileValue : RealmObject
    {
        /// <summary>
        /// KeyPath and SourceId are indexed so equality queries on them avoid a full scan.
        /// </summary>
        [Indexed]
        public string KeyPath { get; set; }

        public string Type { get; set; }

        public string Value { get; set; }

        public string Expanded { get; set; }

        public string Source { get; set; }

        [Indexed]
        public string SourceId { get; set; }
    }
}
