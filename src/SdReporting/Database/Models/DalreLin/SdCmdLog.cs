/*
 * Holds command log entries: SdCmdLogCache is a plain property bag that Create turns into a
 * detached SdCmdLog, which Realm then stores. Each SdCmdLog property keeps its value in a private
 * field until the object is managed by a realm, then goes through Realm's GetValue and SetValue.
 * When the object is added, the nested helper's CopyToRealm moves each field into the realm-backed
 * property. The product name is stored as text, and an enum view is derived from it on every read.
 * A nested enum lists log entry kinds.
 */
using Diag.Lib;
using static Diag.ProductName;
using Realms;
using System;

namespace Diag.Database.Models.DalreLin
{
    /// <summary>
    /// Plain settable properties with no Realm ties, so an entry can be filled in without touching
    /// the database; Create copies every property one to one into a new SdCmdLog.
    /// </summary>
    public sealed class SdCmdLogCache : IRealmObjectCache
    {
#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
        public string? SdCmdId { get; set; }
        public string? Message { get; set; }
        public string? ErrorMessage { get; set; }
        public string? ProductShortNameStr { get; set; }
        public int ScanId { get; set; }
        public System.DateTimeOffset Time { get; set; }
        public string? Type { get; set; }
        public string? Source { get; set; }
        public bool IsViewError { get; set; }
#pragma warning restore CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.

        public Realms.RealmObject Create()
        {
            // The returned object is not yet managed, so its setters only fill backing fields
            // until a caller adds it to a realm.
            return new SdCmdLog
            {
                SdCmdId = SdCmdId,
                Message = Message,
                ErrorMessage = ErrorMessage,
                ProductShortNameStr = ProductShortNameStr,
                ScanId = ScanId,
                Time = Time,
                Type = Type,
                Source = Source,
                IsViewError = IsViewError
            };
        }
    }

    [Realms.WovenAttribute(typeof(RealmHelper))]
    [global::Realms.Preserve(AllMembers = true, Conditional = false)]
    public sealed class SdCmdLog : global::Realms.RealmObject
    {
        /// <summary>
        /// Indexed so that Realm queries filtering on this id can use an index rather than scanning
        /// every log row.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.Indexed]
        [Preserve]
        [WovenProperty]
        public string? SdCmdId
        {
            // Same pattern for every property here: an unmanaged object reads its own field, while
            // a managed one reads the stored column.
            get => IsManaged ? (string?)GetValue(nameof(SdCmdId)) : _SdCmdId;
            set
            {
                // Only the unmanaged path raises a change notification here; the managed path
                // hands the write to SetValue.
                if (!this.IsManaged)
                {
                    _SdCmdId = value;
                    RaisePropertyChanged(nameof(SdCmdId));
                    return;
                }

                SetValue(nameof(SdCmdId), value);
            }
        }
        string? _SdCmdId;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Message
        {
            get => IsManaged ? (string?)GetValue(nameof(Message)) : _Message;
            set
            {
                if (!this.IsManaged)
                {
                    _Message = value;
                    RaisePropertyChanged(nameof(Message));
                    return;
                }

                SetValue(nameof(Message), value);
            }
        }
        string? _Message;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? ErrorMessage
        {
            get => IsManaged ? (string?)GetValue(nameof(ErrorMessage)) : _ErrorMessage;
            set
            {
                if (!this.IsManaged)
                {
                    _ErrorMessage = value;
                    RaisePropertyChanged(nameof(ErrorMessage));
                    return;
                }

                SetValue(nameof(ErrorMessage), value);
            }
        }
        string? _ErrorMessage;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? ProductShortNameStr
        {
            get => IsManaged ? (string?)GetValue(nameof(ProductShortNameStr)) : _ProductShortNameStr;
            set
            {
                if (!this.IsManaged)
                {
                    _ProductShortNameStr = value;
                    RaisePropertyChanged(nameof(ProductShortNameStr));
                    return;
                }

                SetValue(nameof(ProductShortNameStr), value);
            }
        }
        string? _ProductShortNameStr;
        /// <summary>
        /// Not a stored property; each read converts ProductShortNameStr through SdConvert.GetEnum,
        /// so the text column remains the only persisted form.
        /// </summary>
        public ProductShortName ProductShortName => SdConvert.GetEnum<ProductShortName>(ProductShortNameStr);

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public int ScanId
        {
            // The value from GetValue is cast straight to int, so the stored column must hold an
            // integer.
            get => IsManaged ? (int)GetValue(nameof(ScanId)) : _ScanId;
            set
            {
                if (!this.IsManaged)
                {
                    _ScanId = value;
                    RaisePropertyChanged(nameof(ScanId));
                    return;
                }

                SetValue(nameof(ScanId), value);
            }
        }
        int _ScanId;


        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public System.DateTimeOffset Time
        {
            get => IsManaged ? (System.DateTimeOffset)GetValue(nameof(Time)) : _Time;
            set
            {
                if (!this.IsManaged)
                {
                    _Time = value;
                    RaisePropertyChanged(nameof(Time));
                    return;
                }

                SetValue(nameof(Time), value);
            }
        }
        System.DateTimeOffset _Time;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Type
        {
            get => IsManaged ? (string?)GetValue(nameof(Type)) : _Type;
            set
            {
                if (!this.IsManaged)
                {
                    _Type = value;
                    RaisePropertyChanged(nameof(Type));
                    return;
                }

                SetValue(nameof(Type), value);
            }
        }
        string? _Type;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Source
        {
            get => IsManaged ? (string?)GetValue(nameof(Source)) : _Source;
            set
            {
                if (!this.IsManaged)
                {
                    _Source = value;
                    RaisePropertyChanged(nameof(Source));
                    return;
                }

                SetValue(nameof(Source), value);
            }
        }
        string? _Source;

        [PropertyChanged.DoNotNotify]
        [Preserve]
        [WovenProperty]
        public bool IsViewError
        {
            get => IsManaged ? (bool)GetValue(nameof(IsViewError)) : _IsViewError;
            set
            {
                if (!this.IsManaged)
                {
                    _IsViewError = value;
                    RaisePropertyChanged(nameof(IsViewError));
                    return;
                }

                SetValue(nameof(IsViewError), value);
            }
        }
        bool _IsViewError;

        [Preserve]
        public SdCmdLog() { }

        #region classes
        public class Enums
        {
            #region public enums
            /// <summary>
            /// Members take default ordinals from 0, Log being 0 and each later member one more.
            /// </summary>
            public enum LogType
            {
                Log,
                Queued,
                Start,
                Stop,
                Error,
                ExceptionReported,
                ExceptionNotReported,
                Info,
                DetectProduct,
                NotFound,
                NotFoundFile,
                NotFoundDir,
                NotRun,
                NotRunForOs,
                NotRunDuplicate,
                SdMapExpansion,
                SdMapIdNotFound,
                Sql,
                Telemetry,
                Exception,
                Warning,
                ProgramCatch,
                CmdUnhandled,
                CmdCompleted,
                CmdDuplicate,
                Collect,
                Parse,
                Denied,
                DirOrFileExpand,
                BestPractice,
                Verbose,
            };
            #endregion public enums
        }
        #endregion classes

        #region redundant to make Realms stop dumping exceptions in System.Diagnostics Output
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            public global::Realms.IRealmObjectBase CreateInstance() => new SdCmdLog();
            public ManagedAccessor CreateAccessor() => null;
            [Preserve]
            public void CopyToRealm(global::Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // Runs when the object becomes managed, copying each field into its realm-backed
                // property. With skipDefaults set, defaults are skipped: null strings, a ScanId of
                // 0 and a false IsViewError.
                SdCmdLog obj = (SdCmdLog)instance;
                if (!skipDefaults || obj._SdCmdId is not null)
                    obj.SdCmdId = obj._SdCmdId;
                if (!skipDefaults || obj._Message is not null)
                    obj.Message = obj._Message;
                if (!skipDefaults || obj._ErrorMessage is not null)
                    obj.ErrorMessage = obj._ErrorMessage;
                if (!skipDefaults || obj._ProductShortNameStr is not null)
                    obj.ProductShortNameStr = obj._ProductShortNameStr;
                if (!skipDefaults || obj._ScanId != 0)
                    obj.ScanId = obj._ScanId;
                // Time is copied with no default test, so it is written even when skipDefaults is
                // set and the field holds the default DateTimeOffset.
                obj.Time = obj._Time;
                if (!skipDefaults || obj._Type is not null)
                    obj.Type = obj._Type;
                if (!skipDefaults || obj._Source is not null)
                    obj.Source = obj._Source;
                if (!skipDefaults || obj._IsViewError)
                    obj.IsViewError = obj._IsViewError;
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out global::Realms.RealmValue value)
            {
                // The type declares no primary key, so this always reports false with a null
                // value.
                value = global::Realms.RealmValue.Null;
                return false;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }
        #endregion
    }
}
