/*
 * Holds one service's status record per ServiceName for the Realm database, tagged with the
 * product it was collected for. Each stored property works in two modes. While the object is
 * unmanaged, it reads and writes a private backing field and raises PropertyChanged itself. Once
 * the object is added to a Realm (IsManaged true), the same property reads and writes the database
 * through GetValue and SetValue instead. Enumerated values are persisted as strings and turned
 * into enums by read-only companion properties through SdConvert.GetEnum, so callers set the Str
 * property and read the enum one.
 */
using System;
using System.CommandLine.Parsing;
using Realms;
using PropertyChanged;
using System.Text.Json.Serialization;
using Diag.Lib;
using Diag.Document;

namespace Diag.Database.Models.DalreLin
{
    /// <summary>
    /// Preserve with AllMembers keeps every member from being trimmed away by the linker, since
    /// Realm reaches these properties by name at run time.
    /// </summary>
    [Preserve(AllMembers = true)]
    public sealed class SdServiceStatus : RealmObject
    {

        #region Enums
        /// <summary>
        /// Enum types for the string-backed properties below; the stored strings are turned into
        /// these through SdConvert.GetEnum.
        /// </summary>
        public class Enums
        {
            /// <summary>
            /// Unknown is member 0, so default(ServiceStatusType) is Unknown; the others run from
            /// Stopped = 1 through Paused = 7.
            /// </summary>
            public enum ServiceStatusType { Unknown, Stopped, StartPending, StopPending, Running, ContinuePending, PausePending, Paused}
            /// <summary>
            /// Flags: members are powers of two so several combine into one value, e.g.
            /// Win32OwnProcess | InteractiveProcess = 16 + 256 = 272; Unknown is 0, the empty set.
            /// </summary>
            [Flags]
            public enum ServiceType {Unknown, KernelDriver = 1, FileSystemDriver = 2, Adapter = 4, RecognizerDriver = 8, Win32OwnProcess = 16, Win32ShareProcess = 32, InteractiveProcess = 256}
            /// <summary>
            /// Here Unknown is last (5) and Boot is 0, so default(StartModeType) is Boot rather
            /// than Unknown.
            /// </summary>
            public enum StartModeType { Boot, System, Automatic, Manual, Disabled, Unknown  }
        }
        #endregion

        #region Database Properties

        private string _ServiceName;

        /// <summary>
        /// Primary key: the managed setter goes through SetValueUnique instead of SetValue, so each
        /// stored ServiceName identifies a single record.
        /// </summary>
        [PrimaryKey, Preserve]
        [DoNotNotify]
        [WovenProperty]
        public string ServiceName
        {
            // Every accessor below has this shape: IsManaged picks the Realm-backed value or the
            // private field, so reads work both before and after the object is added.
            get { return IsManaged ? (string)GetValue(nameof(ServiceName)) : _ServiceName; }
            set
            {
                if (IsManaged) SetValueUnique(nameof(ServiceName), value);
                else
                {
                    _ServiceName = value;
                    // Notification is raised by hand only on the unmanaged path; DoNotNotify stops
                    // the PropertyChanged weaver from injecting a second one.
                    RaisePropertyChanged(nameof(ServiceName));
                }
            }
        }
        private string _ProductShortNameStr;
        /// <summary>
        /// Indexed so Realm queries that filter on the product string can use an index.
        /// </summary>
        [WovenProperty, Indexed, Preserve]
        [DoNotNotify]
        public string ProductShortNameStr
        {
            get
            {
                return IsManaged ? ((string)GetValue(nameof(ProductShortNameStr))) : _ProductShortNameStr;
            }
            set
            {
                if (IsManaged) SetValue(nameof(ProductShortNameStr), value);
                else
                {
                    _ProductShortNameStr = value;
                    RaisePropertyChanged(nameof(ProductShortNameStr));
                }
            }
        }
        /// <summary>
        /// Read-only, so it is not a stored column; it re-parses ProductShortNameStr on each read,
        /// and to change it you set ProductShortNameStr.
        /// </summary>
        public ProductName.ProductShortName ProductShortName => Lib.SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);
        private string _DisplayName;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string DisplayName
        {
            get { return IsManaged ? ((string)GetValue(nameof(DisplayName))) : _DisplayName; }
            set
            {
                if (IsManaged) SetValue(nameof(DisplayName), value);
                else
                {
                    _DisplayName = value;
                    RaisePropertyChanged(nameof(DisplayName));
                }
            }
        }
        private string _ServiceTypeStr;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string ServiceTypeStr
        {
            get
            {
                return IsManaged ? ((string)GetValue(nameof(ServiceTypeStr))) : _ServiceTypeStr;
            }
            set
            {
                if (IsManaged) SetValue(nameof(ServiceTypeStr), value);
                else
                {
                    _ServiceTypeStr = value;
                    RaisePropertyChanged(nameof(ServiceTypeStr));
                }
            }
        }
        /// <summary>
        /// Parsed from ServiceTypeStr on every read, the same way as ProductShortName.
        /// </summary>
        public Enums.ServiceType ServiceType => Lib.SdConvert.GetEnum<Enums.ServiceType>(ServiceTypeStr);
        private string _StartModeStr;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string StartModeStr
        {
            get
            {
                return IsManaged ? ((string)GetValue(nameof(StartModeStr))) : _StartModeStr;
            }
            set
            {
                if (IsManaged) SetValue(nameof(StartModeStr), value);
                else
                {
                    _StartModeStr = value;
                    RaisePropertyChanged(nameof(StartModeStr));
                }
            }
        }
        /// <summary>
        /// StartMode is derived from StartModeStr; nothing stores the enum itself.
        /// </summary>
        public Enums.StartModeType StartMode => Lib.SdConvert.GetEnum<Enums.StartModeType>(StartModeStr);
        private string _ServiceStatusStr;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string ServiceStatusStr
        {
            get
            {
                return IsManaged ? ((string)GetValue(nameof(ServiceStatusStr))) : _ServiceStatusStr;
            }
            set
            {
                if (IsManaged) SetValue(nameof(ServiceStatusStr), value);
                else
                {
                    _ServiceStatusStr = value;
                    RaisePropertyChanged(nameof(ServiceStatusStr));
                }
            }
        }
        /// <summary>
        /// ServiceStatus comes only from ServiceStatusStr and is independent of IsRunning, a
        /// separate stored flag that neither setter updates.
        /// </summary>
        public Enums.ServiceStatusType ServiceStatus => Lib.SdConvert.GetEnum<Enums.ServiceStatusType>(ServiceStatusStr);


        private int _ExitCode;

        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public int ExitCode
        {
            // The managed getter casts the Realm value straight to int; unmanaged objects start at
            // 0 from the field default.
            get { return IsManaged ? (int)GetValue(nameof(ExitCode)) : _ExitCode; }
            set
            {
                if (IsManaged) SetValue(nameof(ExitCode), value);
                else
                {
                    _ExitCode = value;
                    RaisePropertyChanged(nameof(ExitCode));
                }
            }
        }

        private string _File;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string File
        {
            get { return IsManaged ? ((string)GetValue(nameof(File))) : _File; }
            set
            {
                if (IsManaged) SetValue(nameof(File), value);
                else
                {
                    _File = value;
                    RaisePropertyChanged(nameof(File));
                }
            }
        }
        private string _FileVersion;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string FileVersion
        {
            get
            {
                return IsManaged ? ((string)GetValue(nameof(FileVersion))) : _FileVersion;
            }
            set
            {
                if (IsManaged) SetValue(nameof(FileVersion), value);
                else
                {
                    _FileVersion = value;
                    RaisePropertyChanged(nameof(FileVersion));
                }
            }
        }
        /// <summary>
        /// IsExitCodeOk is stored on its own and not computed from ExitCode here, so whoever fills
        /// the record must set both.
        /// </summary>
        private bool _IsExitCodeOk;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public bool IsExitCodeOk
        {
            get => IsManaged ? (bool)GetValue(nameof(IsExitCodeOk)) : _IsExitCodeOk;
            set
            {
                if (IsManaged)
                    SetValue(nameof(IsExitCodeOk), value);
                else
                {
                    _IsExitCodeOk = value;
                    RaisePropertyChanged(nameof(IsExitCodeOk));
                }
            }
        }
        private bool _IsRunning;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public bool IsRunning
        {
            get => IsManaged ? (bool)GetValue(nameof(IsRunning)) : _IsRunning;
            set
            {
                if (IsManaged)
                    SetValue(nameof(IsRunning), value);
                else
                {
                    _IsRunning = value;
                    RaisePropertyChanged(nameof(IsRunning));
                }
            }
        }
        private bool _IsInstalled;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public bool IsInstalled
        {
            get => IsManaged ? (bool)GetValue(nameof(IsInstalled)) : _IsInstalled;
            set
            {
                if (IsManaged)
                    SetValue(nameof(IsInstalled), value);
                else
                {
                    _IsInstalled = value;
                    RaisePropertyChanged(nameof(IsInstalled));
                }
            }
        }
        private bool _IsOptional;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public bool IsOptional
        {
            get => IsManaged ? (bool)GetValue(nameof(IsOptional)) : _IsOptional;
            set
            {
                if (IsManaged)
                    SetValue(nameof(IsOptional), value);
                else
                {
                    _IsOptional = value;
                    RaisePropertyChanged(nameof(IsOptional));
                }
            }
        }


        /// <summary>
        /// FindingStatusI and FindingStatusStr are stored separately; FindingStatus reads only the
        /// string, so changing the int alone leaves FindingStatus as it was.
        /// </summary>
        private int _FindingStatusI;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public int FindingStatusI
        {
            get => IsManaged ? (int)GetValue(nameof(FindingStatusI)) : _FindingStatusI;
            set
            {
                if (IsManaged)
                    SetValue(nameof(FindingStatusI), value);
                else
                {
                    _FindingStatusI = value;
                    RaisePropertyChanged(nameof(FindingStatusI));
                }
            }
        }

        private string _FindingStatusStr;
        [WovenProperty]
        [Preserve]
        [DoNotNotify]
        public string FindingStatusStr
        {
            get { return IsManaged ? ((string)GetValue(nameof(FindingStatusStr))) : _FindingStatusStr; }
            set
            {
                if (IsManaged) SetValue(nameof(FindingStatusStr), value);
                else
                {
                    _FindingStatusStr = value;
                    RaisePropertyChanged(nameof(FindingStatusStr));
                }
            }
        }
        /// <summary>
        /// Converted from FindingStatusStr with the same SdConvert.GetEnum call as the other enum
        /// views.
        /// </summary>
        public Diag.Document.Status FindingStatus => Lib.SdConvert.GetEnum<Diag.Document.Status>(FindingStatusStr);

        #endregion
    }
}
