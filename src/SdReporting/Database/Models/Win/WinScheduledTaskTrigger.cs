/*
 * Stores one trigger of a Windows scheduled task as a Realm object, with an indexed TaskPath
 * string. The class is only data: every property is a plain auto-property that Realm maps to a
 * stored column. Every member is marked DoNotNotify, so PropertyChanged weaving adds no change
 * events, and Preserve, so linker trimming keeps it.
 */
using System;
using Realms;
using PropertyChanged;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// AllMembers with Conditional false keeps the type and every member through trimming even if
    /// no code references them, since Realm reaches the properties only at runtime.
    /// </summary>
    [Realms.Preserve(AllMembers = true, Conditional = false)]
    public sealed class WinScheduledTaskTrigger : Realms.RealmObject
    {
        /// <summary>
        /// TaskPath is the only indexed property in this class, so equality queries on it use the
        /// index, while filtering on any other field scans every stored trigger.
        /// </summary>
        [Indexed]
        [DoNotNotify]
        [Realms.Preserve]
        public string TaskPath { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string TriggerId { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string TriggerType { get; set; }

        /// <summary>
        /// This and the other duration-like values are held as strings, not TimeSpan, so the model
        /// stores whatever text it is given without parsing or range checks.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        public string ExecutionTimeLimit { get; set; }

        /// <summary>
        /// The boundaries are non-nullable, so a missing boundary cannot be stored as null; an
        /// unset one holds default(DateTimeOffset).
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        public DateTimeOffset StartBoundary { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public DateTimeOffset EndBoundary { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public bool IsEnabled { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string RepetitionInterval { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string RepetitionDuration { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public bool IsStoppedAtDurationEnd { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string Delay { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string UserId { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string Interval { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string WhichDays { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string WhichWeeks { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string WhichMonths { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public bool IsRunOnLastOfMonth { get; set; }

        /// <summary>
        /// StateChange is an int, unrelated in this code to the StateChanges string further down.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        public int StateChange { get; set; }
        
        [DoNotNotify]
        [Realms.Preserve]
        public string Subscription { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string ValueQueries { get; set; }

        [DoNotNotify]
        [Realms.Preserve]
        public string StateChanges { get; set; }
  
        #region Constructors
        /// <summary>
        /// Realm needs a public parameterless constructor to build instances when it reads objects
        /// back.
        /// </summary>
        [Realms.Preserve]
        public WinScheduledTaskTrigger()
        { }
        #endregion
    }
}
