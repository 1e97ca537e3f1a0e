/*
 * Stores one row of index fragmentation statistics as a Realm object with ten string columns. Each
 * property works in two modes. Before the object is managed by a Realm, it reads and writes a
 * private backing field and raises PropertyChanged itself. Once managed, it reads and writes the
 * stored column by its property name. Realm uses the nested RealmHelper to create instances and,
 * during an add, to push the backing field values into storage through the same properties.
 */
using System;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Sep
{
    /// <summary>
    /// Preserve(AllMembers = true) tells the linker to keep every member even when no direct call
    /// to it is seen. Woven ties this class to its nested RealmHelper.
    /// </summary>
    [Preserve(AllMembers = true)]
    [Woven(typeof(SepConsoleDbStatIndexFragment.RealmHelper))]
    public sealed class SepConsoleDbStatIndexFragment : RealmObject
    {
        /// <summary>
        /// The backing fields are read only while the object is unmanaged. After it becomes
        /// managed, the setters stop writing them, so they keep whatever was set before. All of
        /// them are strings that may be null, so numeric-looking values such as pageCount must be
        /// parsed by whoever reads them.
        /// </summary>
        private String indexId;
        private String name;
        private String avgFragmentationInPercent;
        private String indexTypeDesc;
        private String fragmentCount;
        private String pageCount;
        private String indexDepth;
        private String indexLevel;
        private String allowRowLocks;
        private String allowPageLocks;

        /// <summary>
        /// DoNotNotify keeps the PropertyChanged library from adding its own notification, because
        /// the setter already raises the event on the unmanaged path. The same pattern repeats for
        /// each property below.
        /// </summary>
        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String IndexId
        {
            get
            {
                // A managed object answers from the stored column looked up by the literal
                // "IndexId", so that string has to match the property name.
                if (IsManaged)
                {
                    return (String)GetValue("IndexId");
                }
                return indexId;
            }
            set
            {
                // An unmanaged set stores to the field, raises PropertyChanged and returns early.
                // A managed set goes only to SetValue, which leaves the field untouched.
                if (!IsManaged)
                {
                    indexId = value;
                    RaisePropertyChanged("IndexId");
                    return;
                }
                SetValue("IndexId", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String Name
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("Name");
                }
                return name;
            }
            set
            {
                if (!IsManaged)
                {
                    name = value;
                    RaisePropertyChanged("Name");
                    return;
                }
                SetValue("Name", value);
            }
        }

        /// <summary>
        /// The percentage is kept as text, so comparing two values as strings puts "9.1" after
        /// "37.5".
        /// </summary>
        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String AvgFragmentationInPercent
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("AvgFragmentationInPercent");
                }
                return avgFragmentationInPercent;
            }
            set
            {
                if (!IsManaged)
                {
                    avgFragmentationInPercent = value;
                    RaisePropertyChanged("AvgFragmentationInPercent");
                    return;
                }
                SetValue("AvgFragmentationInPercent", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String IndexTypeDesc
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("IndexTypeDesc");
                }
                return indexTypeDesc;
            }
            set
            {
                if (!IsManaged)
                {
                    indexTypeDesc = value;
                    RaisePropertyChanged("IndexTypeDesc");
                    return;
                }
                SetValue("IndexTypeDesc", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String FragmentCount
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("FragmentCount");
                }
                return fragmentCount;
            }
            set
            {
                if (!IsManaged)
                {
                    fragmentCount = value;
                    RaisePropertyChanged("FragmentCount");
                    return;
                }
                SetValue("FragmentCount", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String PageCount
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("PageCount");
                }
                return pageCount;
            }
            set
            {
                if (!IsManaged)
                {
                    pageCount = value;
                    RaisePropertyChanged("PageCount");
                    return;
                }
                SetValue("PageCount", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String IndexDepth
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("IndexDepth");
                }
                return indexDepth;
            }
            set
            {
                if (!IsManaged)
                {
                    indexDepth = value;
                    RaisePropertyChanged("IndexDepth");
                    return;
                }
                SetValue("IndexDepth", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String IndexLevel
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("IndexLevel");
                }
                return indexLevel;
            }
            set
            {
                if (!IsManaged)
                {
                    indexLevel = value;
                    RaisePropertyChanged("IndexLevel");
                    return;
                }
                SetValue("IndexLevel", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String AllowRowLocks
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("AllowRowLocks");
                }
                return allowRowLocks;
            }
            set
            {
                if (!IsManaged)
                {
                    allowRowLocks = value;
                    RaisePropertyChanged("AllowRowLocks");
                    return;
                }
                SetValue("AllowRowLocks", value);
            }
        }

        [DoNotNotify]
        [PreserveAttribute]
        [WovenPropertyAttribute()]
        public String AllowPageLocks
        {
            get
            {
                if (IsManaged)
                {
                    return (String)GetValue("AllowPageLocks");
                }
                return allowPageLocks;
            }
            set
            {
                if (!IsManaged)
                {
                    allowPageLocks = value;
                    RaisePropertyChanged("AllowPageLocks");
                    return;
                }
                SetValue("AllowPageLocks", value);
            }
        }

        /// <summary>
        /// Realm and CreateInstance build instances through this empty constructor, so every field
        /// starts out null.
        /// </summary>
        [Preserve]
        public SepConsoleDbStatIndexFragment()
        {
        }

        /// <summary>
        /// Realm calls this helper through IRealmObjectHelper to create the type, copy its values
        /// into storage and ask for its key.
        /// </summary>
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            public global::Realms.IRealmObjectBase CreateInstance()
            {
                return new global::Diag.Database.Models.Sep.SepConsoleDbStatIndexFragment();
            }

            public global::Realms.ManagedAccessor CreateAccessor()
            {
                return default(global::Realms.ManagedAccessor);
            }

            /// <summary>
            /// The fields still hold the values set while the object was unmanaged. Each block
            /// reads a field and assigns it back through its property, and when the object is
            /// managed that assignment goes through SetValue into the stored column.
            /// </summary>
            [Preserve]
            public void CopyToRealm(global::Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var typedInstance = (global::Diag.Database.Models.Sep.SepConsoleDbStatIndexFragment)instance;
                // With skipDefaults false, every field is copied, nulls included. With it true,
                // null fields are skipped: indexId "7" with a null name copies IndexId and never
                // writes Name.
                if(!skipDefaults || typedInstance.indexId != default(global::System.String))
                {
                    typedInstance.IndexId = typedInstance.indexId;
                }

                if(!skipDefaults || typedInstance.name != default(global::System.String))
                {
                    typedInstance.Name = typedInstance.name;
                }

                if(!skipDefaults || typedInstance.avgFragmentationInPercent != default(global::System.String))
                {
                    typedInstance.AvgFragmentationInPercent = typedInstance.avgFragmentationInPercent;
                }

                if(!skipDefaults || typedInstance.indexTypeDesc != default(global::System.String))
                {
                    typedInstance.IndexTypeDesc = typedInstance.indexTypeDesc;
                }

                if(!skipDefaults || typedInstance.fragmentCount != default(global::System.String))
                {
                    typedInstance.FragmentCount = typedInstance.fragmentCount;
                }

                if(!skipDefaults || typedInstance.pageCount != default(global::System.String))
                {
                    typedInstance.PageCount = typedInstance.pageCount;
                }

                if(!skipDefaults || typedInstance.indexDepth != default(global::System.String))
                {
                    typedInstance.IndexDepth = typedInstance.indexDepth;
                }

                if(!skipDefaults || typedInstance.indexLevel != default(global::System.String))
                {
                    typedInstance.IndexLevel = typedInstance.indexLevel;
                }

                if(!skipDefaults || typedInstance.allowRowLocks != default(global::System.String))
                {
                    typedInstance.AllowRowLocks = typedInstance.allowRowLocks;
                }

                if(!skipDefaults || typedInstance.allowPageLocks != default(global::System.String))
                {
                    typedInstance.AllowPageLocks = typedInstance.allowPageLocks;
                }

            }

            /// <summary>
            /// The type has no primary key, so value is always RealmValue.Null and the method
            /// always returns false.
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
