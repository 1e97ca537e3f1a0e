/*
 * Defines a Realm-stored record holding one named version string for a product, grouped by product
 * short name and type. Each stored property follows one pattern. When the object is attached to a
 * realm (IsManaged), reads and writes go through GetValue and SetValue to the stored row.
 * Otherwise they use a private backing field and raise PropertyChanged themselves. The product
 * short name is stored as text and parsed back into the enum on demand, and the convenience
 * constructor builds the grouping key from the same inputs it also stores separately.
 */
using PropertyChanged;
using Diag.Lib;
using Realms;
using System;

namespace Diag.Database.Models.DalreLin
{
    [Preserve(AllMembers = true)]
    public sealed class SdVersion : RealmObject
    {
        /// <summary>
        /// Backing field used only while the object is unmanaged; once the object is added to a
        /// realm, the value lives in the database and this field is no longer read.
        /// </summary>
        string _groupId;
        /// <summary>
        /// Indexed so that realm queries filtering on the product-and-type key can use an index;
        /// the key itself is only composed in the convenience constructor.
        /// </summary>
        [Indexed]
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string GroupId
        {
            get => IsManaged ? (string) GetValue("GroupId") : _groupId;
            set
            {
                if (IsManaged)
                    SetValue("GroupId", value);
                else
                {
                    _groupId = value;
                    RaisePropertyChanged("GroupId");
                }
            }
        }

        string _productShortNameStr;
        /// <summary>
        /// Stored as the enum's text rather than the enum, and ProductShortName converts it back on
        /// each read.
        /// </summary>
        [Indexed]
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string ProductShortNameStr
        {
            get => IsManaged ? (string) GetValue("ProductShortNameStr") : _productShortNameStr;
            set
            {
                if (IsManaged)
                    SetValue("ProductShortNameStr", value);
                else
                {
                    _productShortNameStr = value;
                    RaisePropertyChanged("ProductShortNameStr");
                }
            }
        }
        /// <summary>
        /// Getter-only, so Realm does not persist it; each access parses ProductShortNameStr
        /// through SdConvert.GetEnum.
        /// </summary>
        public ProductName.ProductShortName ProductShortName => Diag.Lib.SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr);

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

        string _name;
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Name
        {
            get => IsManaged ? (string) GetValue("Name") : _name;
            set
            {
                if (IsManaged)
                    SetValue("Name", value);
                else
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        string _version;
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string Version
        {
            get => IsManaged ? (string) GetValue("Version") : _version;
            set
            {
                if (IsManaged)
                    SetValue("Version", value);
                else
                {
                    _version = value;
                    RaisePropertyChanged("Version");
                }
            }
        }

        string _info;
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Info
        {
            get => IsManaged ? (string) GetValue("Info") : _info;
            set
            {
                if (IsManaged)
                    SetValue("Info", value);
                else
                {
                    _info = value;
                    RaisePropertyChanged("Info");
                }
            }
        }

        string _source;
        [DoNotNotify]
        [Preserve]
        [WovenProperty]
        public string? Source
        {
            get => IsManaged ? (string) GetValue("Source") : _source;
            set
            {
                if (IsManaged)
                    SetValue("Source", value);
                else
                {
                    _source = value;
                    RaisePropertyChanged("Source");
                }
            }
        }

        /// <summary>
        /// Parameterless constructor that Realm uses when it materializes stored objects; Preserve
        /// keeps the linker from trimming it.
        /// </summary>
        [Preserve]
        public SdVersion() { }

        public SdVersion(ProductName.ProductShortName productShortName, string type, string name, string version, string source)
        {
            // The grouping key joins the enum's name and the type with a dot, so a short name that
            // prints as P with type fw gives P.fw. Info is not set here and stays null.
            GroupId = $"{productShortName}.{type}";
            ProductShortNameStr = productShortName.ToString();
            Type = type;
            Name = name;
            Version = version;
            Source = source;
        }
    }
}
