/*
 * Stores one row of per-query IO statistics as a Realm object: total and average IO, execution
 * count, average duration, the SQL text and the database name, all as strings. Each property reads
 * and writes its private field while the object is unmanaged and raises PropertyChanged on set.
 * Once the object is managed, the property goes to the stored column named by the property.
 * RealmHelper creates instances and, with CopyToRealm, moves the field values into storage through
 * those same properties.
 */
using System;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Every member is kept from linker trimming, and Woven points Realm at the nested RealmHelper
    /// for this class.
    /// </summary>
    [Preserve(AllMembers = true)]
    [Woven(typeof(SepConsoleDbStatIoQuery.RealmHelper))]
    public sealed class SepConsoleDbStatIoQuery : RealmObject
    {
        /// <summary>
        /// These fields matter only before the object is managed; afterwards the getters ignore
        /// them. Counts and averages are held as text, so "12" and "3" compare as strings with "12"
        /// first.
        /// </summary>
        private String totalIo;
        private String averageIo;
        private String executionCount;
        private String averageDuration;
        private String sqlText;
        private String databaseName;

        /// <summary>
        /// DoNotNotify stops the PropertyChanged library from adding a second notification on top
        /// of the one the setter raises.
        /// </summary>
        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String TotalIo
        {
            get
            {
                // The literal "TotalIo" must equal the property name, because it selects the
                // stored column.
                if (IsManaged)
                {
                    return (String)GetValue("TotalIo");
                }
                return totalIo;
            }
            set
            {
                // The unmanaged path writes the field and notifies. The managed path writes only
                // through SetValue and does not refresh the field.
                if (!IsManaged)
                {
                    totalIo = value;
                    RaisePropertyChanged("TotalIo");
                    return;
                }
                SetValue("TotalIo", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String AverageIo
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("AverageIo");
                }
                return averageIo;
            }
            set
            {
                if (!IsManaged)
                {
                    averageIo = value;
                    RaisePropertyChanged("AverageIo");
                    return;
                }
                SetValue("AverageIo", value);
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
        /// CreateInstance and Realm use this constructor, so every field of a fresh instance is
        /// null.
        /// </summary>
        [Preserve]
        public SepConsoleDbStatIoQuery()
        {
        }

        /// <summary>
        /// Implements IRealmObjectHelper so Realm can create this type, copy its values in and ask
        /// for a primary key.
        /// </summary>
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            public global::Realms.IRealmObjectBase CreateInstance()
            {
                return new global::Diag.Database.Models.Sep.SepConsoleDbStatIoQuery();
            }

            public global::Realms.ManagedAccessor CreateAccessor()
            {
                return default(global::Realms.ManagedAccessor);
            }

            /// <summary>
            /// Assigning each field back through its property sends the value into storage when the
            /// object is managed. Fields are handled in declaration order.
            /// </summary>
            [Preserve]
            public void CopyToRealm(global::Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var typedInstance = (global::Diag.Database.Models.Sep.SepConsoleDbStatIoQuery)instance;
                // When skipDefaults is true, a null field is not written. For example, with only
                // sqlText set, just SqlText is copied. When it is false, all six are written,
                // nulls included.
                if(!skipDefaults || typedInstance.totalIo != default(global::System.String))
                {
                    typedInstance.TotalIo = typedInstance.totalIo;
                }

                if(!skipDefaults || typedInstance.averageIo != default(global::System.String))
                {
                    typedInstance.AverageIo = typedInstance.averageIo;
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
            /// No primary key exists for this type, so the method always yields RealmValue.Null and
            /// returns false.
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
