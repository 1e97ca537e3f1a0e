/*
 * Stores one row of long-running query statistics as a Realm object: total duration, CPU, waiting
 * time, execution count, average duration, SQL text and database name, all as strings. While
 * unmanaged, each property uses a private field and raises PropertyChanged when set. Once managed,
 * it reads and writes the stored column whose name is the property name. RealmHelper creates
 * instances for Realm, and its CopyToRealm pushes the field values into storage through the same
 * properties.
 */
using System;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Preserve keeps every member from linker trimming, and Woven names RealmHelper as the helper
    /// Realm uses for this class.
    /// </summary>
    [Preserve(AllMembers = true)]
    [Woven(typeof(SepConsoleDbStatLongRunningQuery.RealmHelper))]
    public sealed class SepConsoleDbStatLongRunningQuery : RealmObject
    {
        /// <summary>
        /// The fields hold values only until the object is managed. Durations and counts are text,
        /// so a caller that totals or ranks them must parse each one and handle null for a value
        /// never set.
        /// </summary>
        private String totalDuration;
        private String cpu;
        private String waiting;
        private String executionCount;
        private String averageDuration;
        private String sqlText;
        private String databaseName;

        /// <summary>
        /// DoNotNotify leaves notification to this setter, so the PropertyChanged library adds none
        /// of its own.
        /// </summary>
        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String TotalDuration
        {
            get
            {
                // The managed read looks up the column by the literal "TotalDuration", which must
                // match the property name.
                if (IsManaged)
                {
                    return (String)GetValue("TotalDuration");
                }
                return totalDuration;
            }
            set
            {
                // The unmanaged set writes the field and notifies, then returns. The managed set
                // goes to SetValue and leaves the field as it was.
                if (!IsManaged)
                {
                    totalDuration = value;
                    RaisePropertyChanged("TotalDuration");
                    return;
                }
                SetValue("TotalDuration", value);
            }
        }

        /// <summary>
        /// The field is cpu, but the column literal is "CPU", matching the property name, not the
        /// field.
        /// </summary>
        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String CPU
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("CPU");
                }
                return cpu;
            }
            set
            {
                if (!IsManaged)
                {
                    cpu = value;
                    RaisePropertyChanged("CPU");
                    return;
                }
                SetValue("CPU", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String Waiting
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("Waiting");
                }
                return waiting;
            }
            set
            {
                if (!IsManaged)
                {
                    waiting = value;
                    RaisePropertyChanged("Waiting");
                    return;
                }
                SetValue("Waiting", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String ExecutionCount
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("ExecutionCount");
                }
                return executionCount;
            }
            set
            {
                if (!IsManaged)
                {
                    executionCount = value;
                    RaisePropertyChanged("ExecutionCount");
                    return;
                }
                SetValue("ExecutionCount", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String AverageDuration
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("AverageDuration");
                }
                return averageDuration;
            }
            set
            {
                if (!IsManaged)
                {
                    averageDuration = value;
                    RaisePropertyChanged("AverageDuration");
                    return;
                }
                SetValue("AverageDuration", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String SqlText
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("SqlText");
                }
                return sqlText;
            }
            set
            {
                if (!IsManaged)
                {
                    sqlText = value;
                    RaisePropertyChanged("SqlText");
                    return;
                }
                SetValue("SqlText", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String DatabaseName
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("DatabaseName");
                }
                return databaseName;
            }
            set
            {
                if (!IsManaged)
                {
                    databaseName = value;
                    RaisePropertyChanged("DatabaseName");
                    return;
                }
                SetValue("DatabaseName", value);
            }
        }

        /// <summary>
        /// CreateInstance and Realm build objects through this constructor, so all seven fields
        /// start null.
        /// </summary>
        [Preserve]
        public SepConsoleDbStatLongRunningQuery()
        {
        }

        /// <summary>
        /// Realm reaches this type through this IRealmObjectHelper to create it, copy its values
        /// and ask for a key.
        /// </summary>
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            public global::Realms.IRealmObjectBase CreateInstance()
            {
                return new global::Diag.Database.Models.Sep.SepConsoleDbStatLongRunningQuery();
            }

            public global::Realms.ManagedAccessor CreateAccessor()
            {
                return default(global::Realms.ManagedAccessor);
            }

            /// <summary>
            /// The fields still hold the unmanaged values. Each is assigned back through its
            /// property, which writes the stored column when the object is managed.
            /// </summary>
            [Preserve]
            public void CopyToRealm(global::Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var typedInstance = (global::Diag.Database.Models.Sep.SepConsoleDbStatLongRunningQuery)instance;
                // With skipDefaults true, a null field is skipped. For example, totalDuration
                // "120" with a null cpu writes TotalDuration but not CPU. With it false, every
                // field is written, nulls included.
                if(!skipDefaults || typedInstance.totalDuration != default(global::System.String))
                {
                    typedInstance.TotalDuration = typedInstance.totalDuration;
                }

                if(!skipDefaults || typedInstance.cpu != default(global::System.String))
                {
                    typedInstance.CPU = typedInstance.cpu;
                }

                if(!skipDefaults || typedInstance.waiting != default(global::System.String))
                {
                    typedInstance.Waiting = typedInstance.waiting;
                }

                if(!skipDefaults || typedInstance.executionCount != default(global::System.String))
                {
                    typedInstance.ExecutionCount = typedInstance.executionCount;
                }

                if(!skipDefaults || typedInstance.averageDuration != default(global::System.String))
                {
                    typedInstance.AverageDuration = typedInstance.averageDuration;
                }

                if(!skipDefaults || typedInstance.sqlText != default(global::System.String))
                {
                    typedInstance.SqlText = typedInstance.sqlText;
                }

                if(!skipDefaults || typedInstance.databaseName != default(global::System.String))
                {
                    typedInstance.DatabaseName = typedInstance.databaseName;
                }

            }

            /// <summary>
            /// There is no primary key, so value is always RealmValue.Null and false is returned.
            /// </summary>
            [Preserve]
            public bool TryGetPrimaryKeyValue(global::Realms.IRealmObjectBase instance, out global::Realms.RealmValue value)
            {
                value = RealmValue.Null;
                return false;
            }
        }
    }
}
