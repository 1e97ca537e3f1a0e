using Diag.Lib;
using Realms;
using System;
using System.Net.NetworkInformation;

namespace Diag.Database.Models.Network
    {
    /// <summary>
    /// Staging copy of one network adapter. Id is marked as the primary key, so adding a record
    /// whose Id already exists conflicts unless the caller updates in place.
    /// </summary>
    public sealed class NetNicCache : IRealmObjectCache
        {
        [PrimaryKey]
        public string Id { get; set; }

        public int IndexIp4 { get; set; }
        public int IndexIp6 { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Mac { get; set; }

        /// <summary>
        /// TypeI and Type hold the adapter type as a number and as text; both are copied into the
        /// stored record.
        /// </summary>
        public int TypeI { get; set; }
        public string Type { get; set; }
        public string StatusStr { get; set; }
        /// <summary>
        /// Derived on each read from StatusStr and not copied by Create, since the record keeps
        /// only the text.
        /// </summary>
        public OperationalStatus Status => SdConvert.GetEnum<OperationalStatus>(StatusStr);

        /// <summary>
        /// SpeedI is the raw link speed and Speed its display text; both are copied.
        /// </summary>
        public long SpeedI { get; set; }
        public string Speed { get; set; }

        public string DnsSuffix { get; set; }
        public bool IsDnsEnabled { get; set; }

        public bool IsIp4DhcpEnabled { get; set; }
        public bool IsDynamicDnsEnabled { get; set; }
        public int FwProfileType2 { get; set; }
        public string FileDriver { get; set; }
        public int MtuIp4 { get; set; }
        public int MtuIp6 { get; set; }

        /// <summary>
        /// Produces an unmanaged NetNic to add inside a write transaction. The field list here
        /// decides what gets persisted, so Status is not stored.
        /// </summary>
        public RealmObject Create()
            {
            return new NetNic()
                {
                Id = this.Id,
                IndexIp4 = this.IndexIp4,
                IndexIp6 = this.IndexIp6,
                Name = this.Name,
                Description = this.Description,
                Mac = this.Mac,
                TypeI = this.TypeI,
                Type = this.Type,
                StatusStr = this.StatusStr,
                SpeedI = this.SpeedI,
                Speed = this.Speed,
                DnsSuffix = this.DnsSuffix,
                IsDnsEnabled = this.IsDnsEnabled,
                IsIp4DhcpEnabled=this.IsIp4DhcpEnabled,
                IsDynamicDnsEnabled=this.IsDynamicDnsEnabled,
                FwProfileType2=this.FwProfileType2,
                FileDriver=this.FileDriver,
                MtuIp4=this.MtuIp4,
                MtuIp6=this.MtuIp6,
                };
            }
        }
    }
