/*
 * Models stored X.509 certificates. NetX509CertificateCache holds the values in plain properties,
 * and its Create copies them into a new NetX509Certificate Realm object. The Realm class indexes
 * Thumbprint and SerialNumber, and its two public finders look an entry up by one of those two
 * fields through a single shared query method.
 */
using System;
using System.Linq;
using MongoDB.Bson;
using Realms;

namespace Diag.Database.Models.Network
{
    public sealed class NetX509CertificateCache : IRealmObjectCache
    {
        public bool Archived { get; set; }
        public string AsString { get; set; }
        public string FriendlyName { get; set; }
        public bool HasPrivateKey { get; set; }
        public string Issuer { get; set; }
        public DateTimeOffset NotAfter { get; set; }
        public DateTimeOffset NotBefore { get; set; }
        public string SerialNumber { get; set; }
        public string StoreLocation { get; set; }
        public string StoreName { get; set; }
        public string Subject { get; set; }
        public string Thumbprint { get; set; }
        public int Version { get; set; }

        /// <summary>
        /// Returns a new object on each call that is not yet in any realm; each field is copied by
        /// hand, so a new property must be added to this initializer too.
        /// </summary>
        public RealmObject Create() => new NetX509Certificate
        {
            Archived = Archived
            ,AsString = AsString
            ,FriendlyName = FriendlyName
            ,HasPrivateKey = HasPrivateKey
            ,Issuer = Issuer
            ,NotAfter = NotAfter
            ,NotBefore = NotBefore
            ,SerialNumber = SerialNumber
            ,StoreLocation = StoreLocation
            ,StoreName = StoreName
            ,Subject = Subject
            ,Thumbprint = Thumbprint
            ,Version = Version
        };
    }

    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class NetX509Certificate : RealmObject
    {
        [PropertyChanged.DoNotNotify, Preserve] public bool              Archived { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string            AsString { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string            FriendlyName { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public bool              HasPrivateKey { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string            Issuer { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public DateTimeOffset    NotAfter { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public DateTimeOffset    NotBefore { get; set; }
        /// <summary>
        /// Indexed because FindBySerialNumber filters on this field.
        /// </summary>
        [Indexed, PropertyChanged.DoNotNotify, Preserve] public string   SerialNumber { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string            StoreLocation { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string            StoreName { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public string            Subject { get; set; }
        /// <summary>
        /// Indexed because FindByThumbprint filters on this field.
        /// </summary>
        [Indexed, PropertyChanged.DoNotNotify, Preserve] public string   Thumbprint { get; set; }
        [PropertyChanged.DoNotNotify, Preserve] public int               Version { get; set; }

        /// <summary>
        /// Matches the thumbprint text exactly as passed, with no change to its case or spacing.
        /// </summary>
        public static NetX509Certificate FindByThumbprint(IDbReader dbReader, string thumbprint)
        {
            return Find(dbReader, nameof(Thumbprint), thumbprint);
        }

        public static NetX509Certificate FindBySerialNumber(IDbReader dbReader, string serialNumber)
        {
            return Find(dbReader, nameof(SerialNumber), serialNumber);
        }

        /// <summary>
        /// The field name is joined into the query text while the value goes in through the $0
        /// placeholder, so field must be a property name, as the nameof callers ensure. Returns the
        /// first match, or null when none matches.
        /// </summary>
        private static NetX509Certificate Find(IDbReader dbReader, string field, string value)
        {
            // A null value is replaced by the empty string before the query runs.
            return dbReader.All<NetX509Certificate>()
                .Filter(field + " == $0", value ?? string.Empty)
                .FirstOrDefault();
        }
        

    }
}
