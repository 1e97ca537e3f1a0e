/*
 * Stores one process snapshot as a Realm object keyed by ProcessId, holding names, file, priority,
 * handle and thread counts, memory sizes, processor times, session, user and command-line values.
 * While the object is unmanaged, each property reads and writes its private backing field and
 * raises PropertyChanged on every write. Once IsManaged is true, each property reads and writes
 * through Realm's GetValue and SetValue calls instead. The nested RealmHelper, linked to the class
 * by the Woven attribute, lets Realm create blank instances and read the primary key. When an
 * unmanaged instance is added, the helper pushes the backing-field values through the setters into
 * the Realm, because once managed the getters no longer look at those fields.
 */
using System;
using MongoDB.Bson;
using Realms;
using PropertyChanged;
using System.Runtime.CompilerServices;
using System.IO;
using Diag.Database.Models.Win;
using Realms.Weaving;

namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Preserve keeps every member from being trimmed away by the linker, since Realm reaches these
    /// properties and the constructor by reflection. Woven names RealmHelper as the type Realm
    /// calls to create instances, copy values in and read the key.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]  // required
    [Realms.Woven(typeof(WinProcess.RealmHelper))] // required
    public sealed class WinProcess : RealmObject
    {
        /// <summary>
        /// These fields are the only storage while the object is unmanaged. After it is added to a
        /// Realm the getters never read them again, so later reads of a field return the value it
        /// had when it was added, not what the Realm now holds.
        /// </summary>
        private long _ProcessId;
        private long _ParentProcessId;
        private string _ProcessName;
        private string _ParentProcessName;
        private string _MainWindowTitle;
        private int _Bit;
        private string _FileId;
        private string _File;
        /// <summary>
        /// PriorityClassI and PriorityClass are stored as two independent values. Nothing in this
        /// class derives one from the other or keeps them in step, so callers must set both.
        /// </summary>
        private int _PriorityClassI;
        private string _PriorityClass;
        private int _HandleCount;
        private int _ModuleCount;
        private int _ThreadCount;
        /// <summary>
        /// MaxWorkingSet and MinWorkingSet are int, unlike the 64-bit memory fields that follow.
        /// Any value above 2,147,483,647 must be narrowed by the caller before it can be stored
        /// here.
        /// </summary>
        private int _MaxWorkingSet;
        private int _MinWorkingSet;
        private long _NonpagedSystemMemorySize64;
        private long _PagedMemorySize64;
        private long _PagedSystemMemorySize64;
        private long _PeakPagedMemorySize64;
        private long _PeakVirtualMemorySize64;
        private long _PeakWorkingSet64;
        private long _PrivateMemorySize64;
        private long _VirtualMemorySize64;
        private long _WorkingSet64;
        /// <summary>
        /// ProcessorAffinityI and ProcessorAffinity are also a separate int and string pair, with
        /// no code here tying their values together.
        /// </summary>
        private int _ProcessorAffinityI;
        private string _ProcessorAffinity;
        private bool _IsUIResponding;
        private int _SessionId;
        /// <summary>
        /// If it is never assigned, this holds default(DateTimeOffset). CopyToRealm writes it even
        /// when skipDefaults is set.
        /// </summary>
        private DateTimeOffset _StartTime;
        private long _PrivilegedProcessorTimeSecs;
        private long _TotalProcessorTimeSecs;
        private long _UserProcessorTimeSecs;
        private string _UserName;
        private string _CommandLineArgs;

        #region Realm Properties
        /// <summary>
        /// ProcessId is the primary key, so two stored objects cannot share a value. It is not
        /// copied in CopyToRealm, because Realm takes the key from TryGetPrimaryKeyValue when the
        /// object is added.
        /// </summary>
        [PrimaryKey]
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long ProcessId
        {
            // GetValue returns a RealmValue, and the explicit cast converts it to long. The same
            // pattern, with the matching cast, repeats in every getter below.
            get => IsManaged ? (long)GetValue("ProcessId") : _ProcessId;
            set
            {
                // The unmanaged branch only touches the field and raises the change event itself.
                // DoNotNotify stops PropertyChanged.Fody from adding a second notification on top
                // of this.
                if (!IsManaged)
                {
                    _ProcessId = value;
                    // RaisePropertyChanged takes the property name from the caller, so each setter
                    // reports its own property without a string literal.
                    RaisePropertyChanged();
                }
                else
                    SetValueUnique("ProcessId", value);
            }
        }

        /// <summary>
        /// Indexed speeds up queries that filter on the parent id. Unlike the primary key it need
        /// not be unique, so many processes can share one parent id.
        /// </summary>
        [Indexed]
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long ParentProcessId
        {
            // The managed setter for this property uses plain SetValue, so it has no uniqueness
            // check.
            get => IsManaged ? (long)GetValue("ParentProcessId") : _ParentProcessId;
            set
            {
                if (!IsManaged)
                {
                    _ParentProcessId = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("ParentProcessId", value);
            }
        }

        /// <summary>
        /// ProcessName is indexed for lookups by name. As a string it may hold null, which
        /// CopyToRealm treats as the default when skipDefaults is set.
        /// </summary>
        [Indexed]
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string ProcessName
        {
            get => IsManaged ? (string)GetValue("ProcessName") : _ProcessName;
            set
            {
                if (!IsManaged)
                {
                    _ProcessName = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("ProcessName", value);
            }
        }

        /// <summary>
        /// This property is not indexed. Nothing here checks that it matches the process whose id
        /// is in ParentProcessId.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string ParentProcessName
        {
            get => IsManaged ? (string)GetValue("ParentProcessName") : _ParentProcessName;
            set
            {
                if (!IsManaged)
                {
                    _ParentProcessName = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("ParentProcessName", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string MainWindowTitle
        {
            get => IsManaged ? (string)GetValue("MainWindowTitle") : _MainWindowTitle;
            set
            {
                if (!IsManaged)
                {
                    _MainWindowTitle = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("MainWindowTitle", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int Bit
        {
            get => IsManaged ? (int)GetValue("Bit") : _Bit;
            set
            {
                if (!IsManaged)
                {
                    _Bit = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("Bit", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string FileId
        {
            get => IsManaged ? (string)GetValue("FileId") : _FileId;
            set
            {
                if (!IsManaged)
                {
                    _FileId = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("FileId", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string File
        {
            get => IsManaged ? (string)GetValue("File") : _File;
            set
            {
                if (!IsManaged)
                {
                    _File = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("File", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int PriorityClassI
        {
            get => IsManaged ? (int)GetValue("PriorityClassI") : _PriorityClassI;
            set
            {
                if (!IsManaged)
                {
                    _PriorityClassI = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("PriorityClassI", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string PriorityClass
        {
            get => IsManaged ? (string)GetValue("PriorityClass") : _PriorityClass;
            set
            {
                if (!IsManaged)
                {
                    _PriorityClass = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("PriorityClass", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int HandleCount
        {
            get => IsManaged ? (int)GetValue("HandleCount") : _HandleCount;
            set
            {
                if (!IsManaged)
                {
                    _HandleCount = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("HandleCount", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int ModuleCount
        {
            get => IsManaged ? (int)GetValue("ModuleCount") : _ModuleCount;
            set
            {
                if (!IsManaged)
                {
                    _ModuleCount = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("ModuleCount", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int ThreadCount
        {
            get => IsManaged ? (int)GetValue("ThreadCount") : _ThreadCount;
            set
            {
                if (!IsManaged)
                {
                    _ThreadCount = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("ThreadCount", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int MaxWorkingSet
        {
            get => IsManaged ? (int)GetValue("MaxWorkingSet") : _MaxWorkingSet;
            set
            {
                if (!IsManaged)
                {
                    _MaxWorkingSet = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("MaxWorkingSet", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int MinWorkingSet
        {
            get => IsManaged ? (int)GetValue("MinWorkingSet") : _MinWorkingSet;
            set
            {
                if (!IsManaged)
                {
                    _MinWorkingSet = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("MinWorkingSet", value);
            }
        }

        /// <summary>
        /// The 64-bit memory sizes are stored as long. Zero is treated as the default, so with
        /// skipDefaults a real zero reading is not written during CopyToRealm.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long NonpagedSystemMemorySize64
        {
            get => IsManaged ? (long)GetValue("NonpagedSystemMemorySize64") : _NonpagedSystemMemorySize64;
            set
            {
                if (!IsManaged)
                {
                    _NonpagedSystemMemorySize64 = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("NonpagedSystemMemorySize64", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long PagedMemorySize64
        {
            get => IsManaged ? (long)GetValue("PagedMemorySize64") : _PagedMemorySize64;
            set
            {
                if (!IsManaged)
                {
                    _PagedMemorySize64 = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("PagedMemorySize64", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long PagedSystemMemorySize64
        {
            get => IsManaged ? (long)GetValue("PagedSystemMemorySize64") : _PagedSystemMemorySize64;
            set
            {
                if (!IsManaged)
                {
                    _PagedSystemMemorySize64 = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("PagedSystemMemorySize64", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long PeakPagedMemorySize64
        {
            get => IsManaged ? (long)GetValue("PeakPagedMemorySize64") : _PeakPagedMemorySize64;
            set
            {
                if (!IsManaged)
                {
                    _PeakPagedMemorySize64 = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("PeakPagedMemorySize64", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long PeakVirtualMemorySize64
        {
            get => IsManaged ? (long)GetValue("PeakVirtualMemorySize64") : _PeakVirtualMemorySize64;
            set
            {
                if (!IsManaged)
                {
                    _PeakVirtualMemorySize64 = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("PeakVirtualMemorySize64", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long PeakWorkingSet64
        {
            get => IsManaged ? (long)GetValue("PeakWorkingSet64") : _PeakWorkingSet64;
            set
            {
                if (!IsManaged)
                {
                    _PeakWorkingSet64 = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("PeakWorkingSet64", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long PrivateMemorySize64
        {
            get => IsManaged ? (long)GetValue("PrivateMemorySize64") : _PrivateMemorySize64;
            set
            {
                if (!IsManaged)
                {
                    _PrivateMemorySize64 = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("PrivateMemorySize64", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long VirtualMemorySize64
        {
            get => IsManaged ? (long)GetValue("VirtualMemorySize64") : _VirtualMemorySize64;
            set
            {
                if (!IsManaged)
                {
                    _VirtualMemorySize64 = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("VirtualMemorySize64", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long WorkingSet64
        {
            get => IsManaged ? (long)GetValue("WorkingSet64") : _WorkingSet64;
            set
            {
                if (!IsManaged)
                {
                    _WorkingSet64 = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("WorkingSet64", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int ProcessorAffinityI
        {
            get => IsManaged ? (int)GetValue("ProcessorAffinityI") : _ProcessorAffinityI;
            set
            {
                if (!IsManaged)
                {
                    _ProcessorAffinityI = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("ProcessorAffinityI", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string ProcessorAffinity
        {
            get => IsManaged ? (string)GetValue("ProcessorAffinity") : _ProcessorAffinity;
            set
            {
                if (!IsManaged)
                {
                    _ProcessorAffinity = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("ProcessorAffinity", value);
            }
        }

        /// <summary>
        /// With skipDefaults, a false value is skipped during CopyToRealm just like a zero number.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public bool IsUIResponding
        {
            get => IsManaged ? (bool)GetValue("IsUIResponding") : _IsUIResponding;
            set
            {
                if (!IsManaged)
                {
                    _IsUIResponding = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("IsUIResponding", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public int SessionId
        {
            get => IsManaged ? (int)GetValue("SessionId") : _SessionId;
            set
            {
                if (!IsManaged)
                {
                    _SessionId = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("SessionId", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public DateTimeOffset StartTime
        {
            get => IsManaged ? (DateTimeOffset)GetValue("StartTime") : _StartTime;
            set
            {
                if (!IsManaged)
                {
                    _StartTime = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("StartTime", value);
            }
        }

        /// <summary>
        /// The three processor-time values are whole longs. Any fraction must be dropped or rounded
        /// by the caller before it is stored.
        /// </summary>
        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long PrivilegedProcessorTimeSecs
        {
            get => IsManaged ? (long)GetValue("PrivilegedProcessorTimeSecs") : _PrivilegedProcessorTimeSecs;
            set
            {
                if (!IsManaged)
                {
                    _PrivilegedProcessorTimeSecs = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("PrivilegedProcessorTimeSecs", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long TotalProcessorTimeSecs
        {
            get => IsManaged ? (long)GetValue("TotalProcessorTimeSecs") : _TotalProcessorTimeSecs;
            set
            {
                if (!IsManaged)
                {
                    _TotalProcessorTimeSecs = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("TotalProcessorTimeSecs", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public long UserProcessorTimeSecs
        {
            get => IsManaged ? (long)GetValue("UserProcessorTimeSecs") : _UserProcessorTimeSecs;
            set
            {
                if (!IsManaged)
                {
                    _UserProcessorTimeSecs = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("UserProcessorTimeSecs", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string UserName
        {
            get => IsManaged ? (string)GetValue("UserName") : _UserName;
            set
            {
                if (!IsManaged)
                {
                    _UserName = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("UserName", value);
            }
        }

        [DoNotNotify]
        [Realms.Preserve]
        [Realms.WovenProperty]
        public string CommandLineArgs
        {
            get => IsManaged ? (string)GetValue("CommandLineArgs") : _CommandLineArgs;
            set
            {
                if (!IsManaged)
                {
                    _CommandLineArgs = value;
                    RaisePropertyChanged();
                }
                else
                    SetValue("CommandLineArgs", value);
            }
        }
        #endregion

        /// <summary>
        /// Realm needs a public parameterless constructor to build instances, and
        /// RealmHelper.CreateInstance calls this same one.
        /// </summary>
        [Realms.Preserve]
        public WinProcess() // required for each class
        {
        }

        /// <summary>
        /// Realm drives the class through this helper. It creates instances, copies unmanaged
        /// values in on add, and reads the primary key.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            /// <summary>
            /// This returns a fresh unmanaged WinProcess with every field at its default.
            /// </summary>
            public IRealmObjectBase CreateInstance() => new WinProcess();

            public ManagedAccessor CreateAccessor() => null;

            [Realms.Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // The cast assumes Realm only passes WinProcess instances to this helper. Any
                // other type throws InvalidCastException.
                var obj = (WinProcess)instance;
                // When skipDefaults is false every property is written. When it is true only
                // non-default values are written. For example, with skipDefaults true,
                // ParentProcessId 0 and HandleCount 12, only HandleCount is stored and
                // ParentProcessId keeps whatever the Realm object already holds.
                if (!skipDefaults || obj._ParentProcessId != 0)
                    obj.ParentProcessId = obj._ParentProcessId;
                if (!skipDefaults || obj._ProcessName != null)
                    obj.ProcessName = obj._ProcessName;
                if (!skipDefaults || obj._ParentProcessName != null)
                    obj.ParentProcessName = obj._ParentProcessName;
                if (!skipDefaults || obj._MainWindowTitle != null)
                    obj.MainWindowTitle = obj._MainWindowTitle;
                if (!skipDefaults || obj._Bit != 0)
                    obj.Bit = obj._Bit;
                if (!skipDefaults || obj._FileId != null)
                    obj.FileId = obj._FileId;
                if (!skipDefaults || obj._File != null)
                    obj.File = obj._File;
                if (!skipDefaults || obj._PriorityClassI != 0)
                    obj.PriorityClassI = obj._PriorityClassI;
                if (!skipDefaults || obj._PriorityClass != null)
                    obj.PriorityClass = obj._PriorityClass;
                if (!skipDefaults || obj._HandleCount != 0)
                    obj.HandleCount = obj._HandleCount;
                if (!skipDefaults || obj._ModuleCount != 0)
                    obj.ModuleCount = obj._ModuleCount;
                if (!skipDefaults || obj._ThreadCount != 0)
                    obj.ThreadCount = obj._ThreadCount;
                if (!skipDefaults || obj._MaxWorkingSet != 0)
                    obj.MaxWorkingSet = obj._MaxWorkingSet;
                if (!skipDefaults || obj._MinWorkingSet != 0)
                    obj.MinWorkingSet = obj._MinWorkingSet;
                if (!skipDefaults || obj._NonpagedSystemMemorySize64 != 0)
                    obj.NonpagedSystemMemorySize64 = obj._NonpagedSystemMemorySize64;
                if (!skipDefaults || obj._PagedMemorySize64 != 0)
                    obj.PagedMemorySize64 = obj._PagedMemorySize64;
                if (!skipDefaults || obj._PagedSystemMemorySize64 != 0)
                    obj.PagedSystemMemorySize64 = obj._PagedSystemMemorySize64;
                if (!skipDefaults || obj._PeakPagedMemorySize64 != 0)
                    obj.PeakPagedMemorySize64 = obj._PeakPagedMemorySize64;
                if (!skipDefaults || obj._PeakVirtualMemorySize64 != 0)
                    obj.PeakVirtualMemorySize64 = obj._PeakVirtualMemorySize64;
                if (!skipDefaults || obj._PeakWorkingSet64 != 0)
                    obj.PeakWorkingSet64 = obj._PeakWorkingSet64;
                if (!skipDefaults || obj._PrivateMemorySize64 != 0)
                    obj.PrivateMemorySize64 = obj._PrivateMemorySize64;
                if (!skipDefaults || obj._VirtualMemorySize64 != 0)
                    obj.VirtualMemorySize64 = obj._VirtualMemorySize64;
                if (!skipDefaults || obj._WorkingSet64 != 0)
                    obj.WorkingSet64 = obj._WorkingSet64;
                if (!skipDefaults || obj._ProcessorAffinityI != 0)
                    obj.ProcessorAffinityI = obj._ProcessorAffinityI;
                if (!skipDefaults || obj._ProcessorAffinity != null)
                    obj.ProcessorAffinity = obj._ProcessorAffinity;
                // For the bool field, the default being skipped is false.
                if (!skipDefaults || obj._IsUIResponding != false)
                    obj.IsUIResponding = obj._IsUIResponding;
                if (!skipDefaults || obj._SessionId != 0)
                    obj.SessionId = obj._SessionId;
                // StartTime has no skipDefaults check, so it is always written, even when it still
                // holds default(DateTimeOffset).
                obj.StartTime = obj._StartTime;
                if (!skipDefaults || obj._PrivilegedProcessorTimeSecs != 0)
                    obj.PrivilegedProcessorTimeSecs = obj._PrivilegedProcessorTimeSecs;
                if (!skipDefaults || obj._TotalProcessorTimeSecs != 0)
                    obj.TotalProcessorTimeSecs = obj._TotalProcessorTimeSecs;
                if (!skipDefaults || obj._UserProcessorTimeSecs != 0)
                    obj.UserProcessorTimeSecs = obj._UserProcessorTimeSecs;
                if (!skipDefaults || obj._UserName != null)
                    obj.UserName = obj._UserName;
                if (!skipDefaults || obj._CommandLineArgs != null)
                    obj.CommandLineArgs = obj._CommandLineArgs;
            }

            /// <summary>
            /// This always succeeds. It reads ProcessId through the property, which returns
            /// _ProcessId while unmanaged and the stored key once managed. An unset id yields 0 as
            /// the key.
            /// </summary>
            [Realms.Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                value = ((WinProcess)instance).ProcessId;
                return true;
            }

            /// <summary>
            /// This is kept from trimming so Realm can construct the helper named in the Woven
            /// attribute by reflection.
            /// </summary>
            [Realms.Preserve]
            public RealmHelper()
            {
            }
        }
    }
}
