/*
 * Defines a Realm-stored view entry keyed by its path, together with SdViewCache, a plain detached
 * holder with the same fields. SdViewCache.Create copies its fields into a new unmanaged SdView,
 * which can then be written to a realm. A view carries its payload either as a JSON string in Data
 * or as a live object in DataObject. Only Id, Path, Type, Data and the type name are persisted,
 * and GetDataAs prefers the live object before falling back to deserializing Data. Both types
 * build Id from the path alone, so type and payload do not change which record a view maps to.
 */
using PropertyChanged;
using Diag.Lib;
using Realms;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdViewCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public string Path { get; set; }
        public string Type { get; set; }
        public string Data { get; set; }
        public string DataTypeFullName { get; set; }
        public object DataObject { get; set; }

        /// <summary>
        /// Builds an unmanaged SdView with a one-to-one copy of every field, DataObject included,
        /// so the live payload is still present until the view is persisted.
        /// </summary>
        public RealmObject Create()
        {
            return new SdView
            {
                Id = Id,
                Path = Path,
                Type = Type,
                Data = Data,
                DataTypeFullName = DataTypeFullName,
                DataObject = DataObject,
            };
        }

        /// <summary>
        /// For JSON, which sets the properties after.
        /// </summary>
        [JsonConstructor]
        private SdViewCache() { }

        /// <summary>
        /// String-payload constructor: DataObject stays null, and DataTypeFullName is null unless a
        /// dataType is passed.
        /// </summary>
        public SdViewCache(string path, SdViewType type, string data, Type dataType = null)
        {
            Path = path;
            Type = type.ToString();
            Data = data;
            DataTypeFullName = dataType?.FullName;
            Id = path.Sha256();
        }

        /// <summary>
        /// Object-payload constructor: Data stays null, and the type name comes from the object's
        /// runtime type, or is null when dataObject is null.
        /// </summary>
        public SdViewCache(string path, SdViewType type, object dataObject)
        {
            Path = path;
            Type = type.ToString();
            DataObject = dataObject;
            DataTypeFullName = dataObject?.GetType().FullName;
            Id = path.Sha256();
        }
    }

    [Preserve(AllMembers = true)]
    public sealed class SdView : RealmObject
    {
        string _id;
        /// <summary>
        /// Primary key, so two views with the same Id address the same stored record; managed
        /// writes go through SetValueUnique instead of SetValue.
        /// </summary>
        [PrimaryKey]
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Id
        {
            get => IsManaged ? (string) GetValue("Id") : _id;
            set
            {
                if (IsManaged)
                    SetValueUnique("Id", value);
                else
                {
                    _id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        string _path;
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Path
        {
            get => IsManaged ? (string) GetValue("Path") : _path;
            set
            {
                if (IsManaged)
                    SetValue("Path", value);
                else
                {
                    _path = value;
                    RaisePropertyChanged("Path");
                }
            }
        }

        string _type;
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Type
        {
            get => IsManaged ? (string) GetValue("Type") : _type;
            set
            {
                if (IsManaged)
                    SetValue("Type", value);
                else
                {
                    _type = value;
                    RaisePropertyChanged("Type");
                }
            }
        }

        string _data;
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Data
        {
            get => IsManaged ? (string) GetValue("Data") : _data;
            set
            {
                if (IsManaged)
                    SetValue("Data", value);
                else
                {
                    _data = value;
                    RaisePropertyChanged("Data");
                }
            }
        }

        string _dataTypeFullName;
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? DataTypeFullName
        {
            get => IsManaged ? (string) GetValue("DataTypeFullName") : _dataTypeFullName;
            set
            {
                if (IsManaged)
                    SetValue("DataTypeFullName", value);
                else
                {
                    _dataTypeFullName = value;
                    RaisePropertyChanged("DataTypeFullName");
                }
            }
        }

        /// <summary>
        /// Not persisted; instances read back from a realm start with it null, so GetDataAs falls
        /// back to Data for them.
        /// </summary>
        [Ignored] public object DataObject { get; set; }

        [Preserve] public SdView() { }

        public SdView(string path, SdViewType type, string data, Type dataType = null)
        {
            Path = path;
            Type = type.ToString();
            Data = data;
            DataTypeFullName = dataType?.FullName;
            Id = path.Sha256();
        }

        public SdView(string path, SdViewType type, object dataObject)
        {
            Path = path;
            Type = type.ToString();
            DataObject = dataObject;
            DataTypeFullName = dataObject?.GetType().FullName;
            Id = path.Sha256();
        }

        /// <summary>
        /// Returns an unmanaged copy that shares the same DataObject reference rather than a copy
        /// of it.
        /// </summary>
        public SdView Clone() => new SdView { Id = Id, Data = Data, DataObject = DataObject, Path = Path, Type = Type, DataTypeFullName = DataTypeFullName };

        /// <summary>
        /// version is passed to FromJsonString only when Data has to be deserialized; if DataObject
        /// holds an object of another type, the cast throws InvalidCastException.
        /// </summary>
        public T GetDataAs<T>(Version version)
        {
            if (DataObject != null)
                return (T) DataObject;
            return Data.FromJsonString<T>(version);
        }
    }
}
