/*
 * Holds one scheduled task trigger in plain memory, and Create turns it into a
 * WinScheduledTaskTrigger by copying all twenty-one properties one to one, without checks or
 * conversion.
 */
using System;
using MongoDB.Bson;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinScheduledTaskTriggerCache : IRealmObjectCache
    {
        [Indexed]
        public string TaskPath { get; set; }
        public string TriggerId { get; set; }
        public string TriggerType { get; set; }
        /// <summary>
        /// Time spans such as this limit, the repetition values, Delay and Interval are kept as
        /// strings and passed on unparsed.
        /// </summary>
        public string ExecutionTimeLimit { get; set; }
        /// <summary>
        /// The boundaries are non-nullable, so an unset one stays default(DateTimeOffset), the
        /// minimum value, and Create copies that value as is.
        /// </summary>
        public DateTimeOffset StartBoundary { get; set; }
        public DateTimeOffset EndBoundary { get; set; }
        public bool IsEnabled { get; set; }
        public string RepetitionInterval { get; set; }
        public string RepetitionDuration { get; set; }
        public bool IsStoppedAtDurationEnd { get; set; }
        public string Delay { get; set; }
        public string UserId { get; set; }
        public string Interval { get; set; }
        public string WhichDays { get; set; }
        public string WhichWeeks { get; set; }
        public string WhichMonths { get; set; }
        public bool IsRunOnLastOfMonth { get; set; }
        /// <summary>
        /// StateChange is a single number and StateChanges a separate string; Create copies each
        /// into its own field.
        /// </summary>
        public int StateChange { get; set; }
        public string Subscription { get; set; }
        public string ValueQueries { get; set; }
        public string StateChanges { get; set; }

        /// <summary>
        /// Each call builds a new, separate object that does not belong to any realm, so nothing is
        /// stored until a caller adds it, and later edits to this cache do not reach it.
        /// </summary>
        public RealmObject Create()
        {
            return new WinScheduledTaskTrigger
            {
                TaskPath = TaskPath,
                TriggerId = TriggerId,
                TriggerType = TriggerType,
                ExecutionTimeLimit = ExecutionTimeLimit,
                StartBoundary = StartBoundary,
                EndBoundary = EndBoundary,
                IsEnabled = IsEnabled,
                RepetitionInterval = RepetitionInterval,
                RepetitionDuration = RepetitionDuration,
                IsStoppedAtDurationEnd = IsStoppedAtDurationEnd,
                Delay = Delay,
                UserId = UserId,
                Interval = Interval,
                WhichDays = WhichDays,
                WhichWeeks = WhichWeeks,
                WhichMonths = WhichMonths,
                IsRunOnLastOfMonth = IsRunOnLastOfMonth,
                StateChange = StateChange,
                Subscription = Subscription,
                ValueQueries = ValueQueries,
                StateChanges = StateChanges
            };
        }
    }
}
