/*
 * Holds one version entry outside Realm and copies it into a new SdVersion through Create().
 */
using PropertyChanged;
using Realms;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Diag.Database.Models.DalreLin
{
  public sealed class SdVersionCache: IRealmObjectCache
    {
        public string GroupId {get; set;}
        public string ProductShortNameStr { get; set; }
        public string Type {get; set;}
        public string Name {get; set;}
        public string Version {get; set;}
        public string Info {get; set;}
        public string Source {get; set;}

        public RealmObject Create() => new SdVersion() { GroupId = GroupId, ProductShortNameStr = ProductShortNameStr, Type = Type, Name = Name, Version = Version, Info = Info, Source = Source  };

        public SdVersionCache(ProductName.ProductShortName productShortName, string type, string name, string version, string source)
        {
            // GroupId joins product and type with a dot, e.g. product P and type "Driver" give
            // "P.Driver"; Info is not set here and stays null unless a caller assigns it.
            GroupId = $@"{productShortName}.{type}";            
            ProductShortNameStr = productShortName.ToString();
            Type = type;
            Name = name;
            Version = version;
            Source = source;
        }
    }
}
