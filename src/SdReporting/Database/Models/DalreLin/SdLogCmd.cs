/*
 * Records one command run under a logged action, together with the stage and status enums that
 * drive runs. SdLogCmdCache holds the same fields as plain properties and builds an SdLogCmd
 * through Create; its constructors fill identity, stage and time the same way SdLogCmd's
 * constructors do. SdLogCmd keeps each field in a backing field while unmanaged and in the realm
 * once managed. Id and LogActionId are indexed for queries. Stage and status are persisted as enum
 * text and parsed back on read.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;
using System;

#pragma warning disable CA1056 // URI-like properties should not be strings
#pragma warning disable CA1062 // Validate arguments of public methods
#pragma warning disable CA1303 // Do not pass literals as localized parameters
#pragma warning disable CA1704 // Names should not contain underscores
#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Diag.Database.Models.DalreLin
{
    /// <summary>
    /// A plain holder with no realm ties. Create copies every field into a new unmanaged SdLogCmd,
    /// so Change, Output, OutputFull and StatusStr, which no constructor sets, stay null unless
    /// assigned first.
    /// </summary>
    public sealed class SdLogCmdCache : IRealmObjectCache
    {
        public int Id { get; set; }
        public DateTimeOffset DateTimeUtc { get; set; }
        public string Name { get; set; }
        public string LogActionName { get; set; }
        public int LogActionId { get; set; }
        public string Purpose { get; set; }
        public string Change { get; set; }
        public string Output { get; set; }
        public string OutputFull { get; set; }
        public string StageStr { get; set; }
        public string StatusStr { get; set; }

        public Realms.RealmObject Create() => new SdLogCmd
        {
            Id = Id,
            DateTimeUtc = DateTimeUtc,
            Name = Name,
            LogActionName = LogActionName,
            LogActionId = LogActionId,
            Purpose = Purpose,
            Change = Change,
            Output = Output,
            OutputFull = OutputFull,
            StageStr = StageStr,
            StatusStr = StatusStr
        };

        public SdLogCmdCache(int id, string name, string logActionName, int logActionId, SdLogCmd.Enums.StageType stage)
        {
            Id = id;
            Name = name;
            LogActionName = logActionName;
            LogActionId = logActionId;
            // Stage is stored as enum text. A defined value gives its single name; for example,
            // PreReboot | PostReboot (3) gives "PreAndPostReboot". An undefined combination comes
            // out as comma-separated names.
            StageStr = stage.ToString();
            // DateTimeOffset.Now stamps the local time with its offset. It is taken when the
            // holder is built, not when Create runs.
            DateTimeUtc = DateTimeOffset.Now;
        }
        public SdLogCmdCache(int id, string name, string logActionName, int logActionId, SdLogCmd.Enums.StageType stage, string purpose)
            : this(id,name,logActionName,logActionId,stage)
        {
            Purpose = purpose;
        }
    }

    [Preserve(AllMembers = true)]
    [Woven(typeof(SdLogCmd.RealmHelper))]
    public sealed class SdLogCmd : RealmObject // Realms
    {
        private int _Id;
        private DateTimeOffset _DateTimeUtc;
        private string _Name;
        private string _LogActionName;
        private int _LogActionId;
        private string _Purpose;
        private string _Change;
        private string _Output;
        private string _OutputFull;
        private string _StageStr;
        private string _StatusStr;

        /// <summary>
        /// Indexed for queries on Id. No primary key is declared (TryGetPrimaryKeyValue returns
        /// false), so the realm does not refuse duplicate Id values.
        /// </summary>
        [Indexed]
        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public int Id { get => IsManaged ? (int)GetValue("Id") : _Id; set { if (!IsManaged) { _Id = value; RaisePropertyChanged(); } else SetValue("Id", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public DateTimeOffset DateTimeUtc { get => IsManaged ? (DateTimeOffset)GetValue("DateTimeUtc") : _DateTimeUtc; set { if (!IsManaged) { _DateTimeUtc = value; RaisePropertyChanged(); } else SetValue("DateTimeUtc", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string Name { get => IsManaged ? (string)GetValue("Name") : _Name; set { if (!IsManaged) { _Name = value; RaisePropertyChanged(); } else SetValue("Name", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string LogActionName { get => IsManaged ? (string)GetValue("LogActionName") : _LogActionName; set { if (!IsManaged) { _LogActionName = value; RaisePropertyChanged(); } else SetValue("LogActionName", value); } }

        /// <summary>
        /// Indexed so that the commands of one action can be queried by LogActionId.
        /// </summary>
        [Indexed]
        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public int LogActionId { get => IsManaged ? (int)GetValue("LogActionId") : _LogActionId; set { if (!IsManaged) { _LogActionId = value; RaisePropertyChanged(); } else SetValue("LogActionId", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string Purpose { get => IsManaged ? (string)GetValue("Purpose") : _Purpose; set { if (!IsManaged) { _Purpose = value; RaisePropertyChanged(); } else SetValue("Purpose", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string Change { get => IsManaged ? (string)GetValue("Change") : _Change; set { if (!IsManaged) { _Change = value; RaisePropertyChanged(); } else SetValue("Change", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string Output { get => IsManaged ? (string)GetValue("Output") : _Output; set { if (!IsManaged) { _Output = value; RaisePropertyChanged(); } else SetValue("Output", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string OutputFull { get => IsManaged ? (string)GetValue("OutputFull") : _OutputFull; set { if (!IsManaged) { _OutputFull = value; RaisePropertyChanged(); } else SetValue("OutputFull", value); } }

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string StageStr { get => IsManaged ? (string)GetValue("StageStr") : _StageStr; set { if (!IsManaged) { _StageStr = value; RaisePropertyChanged(); } else SetValue("StageStr", value); } }
        public Enums.StageType Stage => SdConvert.GetEnum<Enums.StageType>(StageStr); // Cannot have Stage be a Realm property, as (unfortunately) the type is an enum with flags

        [PreserveAttribute]
        [DoNotNotify]
        [WovenProperty]
        public string StatusStr { get => IsManaged ? (string)GetValue("StatusStr") : _StatusStr; set { if (!IsManaged) { _StatusStr = value; RaisePropertyChanged(); } else SetValue("StatusStr", value); } }
        /// <summary>
        /// Parsed from StatusStr on each read; the enum value itself is never stored.
        /// </summary>
        public Enums.StatusType Status => SdConvert.GetEnum<Enums.StatusType>(StatusStr);


        [PreserveAttribute]
        public SdLogCmd()
        {
        }
        /// <summary>
        /// Sets the same fields as the SdLogCmdCache constructor, including a local
        /// DateTimeOffset.Now stamp. On a new, unmanaged instance these assignments go to the
        /// backing fields.
        /// </summary>
        public SdLogCmd(int id, string name, string logActionName, int logActionId,
            SdLogCmd.Enums.StageType stage)
        {
            Id = id;
            Name = name;
            LogActionName = logActionName;
            LogActionId = logActionId;
            StageStr = stage.ToString();
            DateTimeUtc = DateTimeOffset.Now;
        }
        public SdLogCmd(int id, string name, string logActionName, int logActionId,
            SdLogCmd.Enums.StageType stage, string purpose) 
            : this(id, name, logActionName, logActionId,stage)
        {
            Purpose = purpose;
        }

        #region Enums
        public class Enums
        {
            /// <summary>
            /// NOTE: NOT sequential in order to use flags individually and as combined pre/post reboot value
            /// A runner runs a pass (DoPreReboot, DoPostReboot, DoDisable in the reproduce wizard; Init,
            /// Enable, Disable in silent logging) and a command takes part when its LogStage holds every
            /// bit of the pass. A command's LogStage is the union of its passes, e.g.
            /// PostRebootWithEnableAndDisable enables in DoPostReboot and undoes in DoDisable; adding
            /// PreReboot also runs it before the restart. In OnRun, HasFlag(Enable) tells an enabling
            /// pass from an undoing one. Each value has one name, because its ToString text is stored.
            /// </summary>
            [Flags]
            public enum StageType
            {
                /// <summary>
                /// As a pass, Init has no bits, so every LogStage holds all of its bits and
                /// HasFlag(Init) is true for any value.
                /// </summary>
                Init = 0,

                PreReboot = 1,
                PostReboot = 2,
                /// <summary>
                /// Value 14: it holds every bit of DoPostReboot (6) and DoDisable (10) but not of
                /// DoPreReboot (5), which needs bit 1.
                /// </summary>
                PostRebootWithEnableAndDisable = 2 | 4 | 8,
                PreAndPostReboot = 1 | 2,

                Enable = 4,
                Disable = 8,

                /// <summary>
                /// DoPreReboot is 5, DoPostReboot is 6 and DoDisable is 10. A LogStage of
                /// PreAndPostReboot (3) lacks bits 4 and 8, so it holds none of these three passes.
                /// </summary>
                DoPreReboot = PreReboot | Enable,
                DoPostReboot = PostReboot | Enable,
                DoDisable = PostReboot | Disable,
            }

            /// <summary>
            /// NOTE: Is sequential so can compare values for getting the highest value
            /// </summary>
            public enum StatusType
            {
                /// <summary>
                /// The order is the ranking: NotRun 0, IsRunning 1, Error 2, ErrorContinue 3, Ok 4,
                /// Reboot 5, SkippedOnError 6, SkippedNotEnabled 7. For example, the higher of
                /// Error and Ok is Ok, and either skip outranks Ok.
                /// </summary>
                NotRun,
                IsRunning,
                Error,
                ErrorContinue,
                Ok,
                Reboot,
                SkippedOnError,
                SkippedNotEnabled,
                // Names the callers use for the same statuses.
                Unknown = NotRun,
                None = NotRun,
                /// <summary>
                /// Aliases add no new values. Success, Completed, Pass and NoError all equal Ok
                /// (4), so comparisons and the highest-value rule treat them as Ok. Likewise, Fail
                /// is Error (2) and Blocked is SkippedOnError (6).
                /// </summary>
                Success = Ok,
                Completed = Ok,
                Pass = Ok,
                NoError = Ok,
                Executed = ErrorContinue,
                PassWithErrors = ErrorContinue,
                Skipped = SkippedNotEnabled,
                Blocked = SkippedOnError,
                Fail = Error,
            }
        }
        #endregion

        #region IRealmObjectHelper

        /// <summary>
        /// Same helper shape as for SdLogAction: an empty instance, a null accessor and no primary
        /// key.
        /// </summary>
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance() => new SdLogCmd();


            public Realms.ManagedAccessor CreateAccessor() => null;

            [PreserveAttribute]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var target = (SdLogCmd)instance;
                // With skipDefaults set, ints at 0 and null strings are left unwritten, while
                // DateTimeUtc is always written. For example, LogActionId 0 is skipped but
                // LogActionId 3 is copied.
                if (!skipDefaults || target._Id != 0) target.Id = target._Id;
                target.DateTimeUtc = target._DateTimeUtc;
                if (!skipDefaults || target._Name != null) target.Name = target._Name;
                if (!skipDefaults || target._LogActionName != null) target.LogActionName = target._LogActionName;
                if (!skipDefaults || target._LogActionId != 0) target.LogActionId = target._LogActionId;
                if (!skipDefaults || target._Purpose != null) target.Purpose = target._Purpose;
                if (!skipDefaults || target._Change != null) target.Change = target._Change;
                if (!skipDefaults || target._Output != null) target.Output = target._Output;
                if (!skipDefaults || target._OutputFull != null) target.OutputFull = target._OutputFull;
                if (!skipDefaults || target._StageStr != null) target.StageStr = target._StageStr;
                if (!skipDefaults || target._StatusStr != null) target.StatusStr = target._StatusStr;

            }

            [PreserveAttribute]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out Realms.RealmValue value)
            {
                value = Realms.RealmValue.Null;
                return false;
            }

            [PreserveAttribute]
            public RealmHelper()
            {
            }
        }

        #endregion
    }
}
