/*
 * Defines the stored records for a disk drive (FsDrive) and its BitLocker details
 * (FsDriveBitLocker), plus a plain cache class that turns into a FsDriveBitLocker. Most values are
 * kept as strings, and getter-only properties turn them into enums through SdConvert.GetEnum each
 * time they are read. Several sizes are stored twice, as a long and as a string.
 * FsDriveBitLockerCache holds the same fields as FsDriveBitLocker without any Realm ties, and its
 * Create copies them into a new record.
 */
using Diag.Lib;
using System;
using System.IO;
using Realms;

namespace Diag.Database.Models.FileSystem
{
    #region Realm Version
    /// <summary>
    /// Preserve with AllMembers keeps every member of this Realm model so the linker does not strip
    /// them.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class FsDrive : RealmObject
    {
        #region FsDrive
        /// <summary>
        /// Id is the primary key, so each stored drive record is identified by this string.
        /// </summary>
        [PrimaryKey, PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Id { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Name { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Bus { get; set; }

        /// <summary>
        /// Getter-only and recomputed from Bus on every read; what an unmatched or null Bus yields
        /// is decided inside SdConvert.GetEnum.
        /// </summary>
        public FsDrive.Enums.BusType BusType
        {
            get
            {
                return SdConvert.GetEnum<FsDrive.Enums.BusType>(Bus);
            }
        }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Label { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Format { get; set; }

        public FsDrive.Enums.FormatType FormatType
        {
            get
            {
                return SdConvert.GetEnum<FsDrive.Enums.FormatType>(Format);
            }
        }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Drive { get; set; }

        /// <summary>
        /// Uses System.IO.DriveType rather than a nested enum, so Drive must hold names from that
        /// framework enum to convert.
        /// </summary>
        public DriveType DriveType
        {
            get
            {
                return SdConvert.GetEnum<DriveType>(Drive);
            }
        }

        /// <summary>
        /// Stored beside AvailableFreeSpace as a number, with the string as a separate column; the
        /// two are set independently and nothing in this class keeps them in step.
        /// </summary>
        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public long AvailableFreeSpaceI { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string AvailableFreeSpace { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public long TotalFreeSpaceI { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string TotalFreeSpace { get; set; }

        /// <summary>
        /// Same long-and-string pairing as the free-space values, here for the full drive size.
        /// </summary>
        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public long TotalSizeI { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string TotalSize { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public bool IsDynamic { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Partition { get; set; }

        public FsDrive.Enums.PartitionType PartitionType
        {
            get
            {
                return SdConvert.GetEnum<FsDrive.Enums.PartitionType>(Partition);
            }
        }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public bool IsCompressed { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string GUID { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public bool IsReady { get; set; }

        /// <summary>
        /// Integer status next to the text in BitLockerStatus; both are plain stored columns with
        /// no conversion between them here.
        /// </summary>
        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public int BitLockerStatusI { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string BitLockerStatus { get; set; }

        #region Enums
        /// <summary>
        /// Groups the enums that the string columns above are converted into.
        /// </summary>
        public class Enums
        {
            /// <summary>
            /// https://docs.microsoft.com/de-de/windows/win32/api/winioctl/ne-winioctl-stoarge_bustype
            /// </summary>
            public enum BusType
            {
                /// <summary>
                /// Members take implicit values from 0 upward, so Unknown is 0 and Nvme is 17;
                /// inserting or moving a member shifts every later value.
                /// </summary>
                Unknown,
                SCSI,
                ATAPI,
                ATA,
                IEEE1394,
                SSA,
                Fibre,
                USB,
                RAID,
                iSCSI,
                SAS,
                SATA,
                SD,
                MMC,
                Virtual,
                FileBackedVirtual,
                Spaces,
                Nvme,
                SCM,
                Ufs,
                Max,
                MaxReserved           
            }

            public enum FormatType
            {
                /// <summary>
                /// Unknown and NotReady come first at 0 and 1, ahead of the file system names,
                /// which keep their own mixed spelling such as NTFS and ext4.
                /// </summary>
                Unknown,
                NotReady,
                FAT,
                FAT32,
                NTFS,
                CDFS,
                UDF,
                ReFS,
                sysfs,
                rootfs,
                ramfs,
                bdev,
                proc,
                cgroup,
                cpuset,
                tmpfs,
                devtmpfs,
                binfmt_misc,
                debugfs,
                securityfs,
                socksfs,
                pipefs,
                anon_inodefs,
                configfs,
                devpts,
                hugetlbfs,
                autofs,
                pstore,
                mqueue,
                ext,
                ext2,
                ext3,
                ext4,
                nfs,
                nfs4,
                fuseblk,
                fuse,
                fusectl,
                iso9660,
                iso,
                usbdev,
                xfs,
                HGFS,
                exFAT
            }

            public enum PartitionType
            {
                /// <summary>
                /// MBR is 0, so an unset PartitionType value reads as MBR rather than as an unknown
                /// marker.
                /// </summary>
                MBR,
                GPT,
                RAW
            }

            public enum BitLockerStatusType
            {
                NotProtected,
                UnLocked,
                Locked,
                AccessDenied,
                /// <summary>
                /// NoData is set to 10 while the other members are 0 to 3, leaving a gap between
                /// them.
                /// </summary>
                NoData = 10
            }
        }
        #endregion
        #endregion        
    }

    /// <summary>
    /// Stored BitLocker details for one volume, with status fields kept as text and a percentage
    /// kept as a number.
    /// </summary>
    [Realms.Preserve(AllMembers = true)]
    public sealed class FsDriveBitLocker : RealmObject
    {
        #region FsDriveBitLocker

        /// <summary>
        /// Primary key of the BitLocker record.
        /// </summary>
        [PrimaryKey, PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Id { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Name { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string Version { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string ConvertStatus { get; set; }

        /// <summary>
        /// Whole-number percentage, stored directly as an int, unlike the other status fields.
        /// </summary>
        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public int PercentEncrypted { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string EncryptionMethod { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string ProtectionStatus { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string LockStatus { get; set; }

        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string IdentificationField { get; set; }

        /// <summary>
        /// Kept as a single string, whatever number of protectors it describes.
        /// </summary>
        [PreserveAttribute, WovenProperty, PropertyChanged.DoNotNotify]
        public string KeyProtectors { get; set; }
        #endregion


        #region Enums
        /// <summary>
        /// Enums matching the text status fields of this record; no property here converts to them.
        /// </summary>
        public class Enums
        {
            //https://docs.microsoft.com/en-us/previous-versions/windows/desktop/fvewmi/win32-encryptablevolume-getconversionstatus
            public enum ConvertStatus
            {
                FullyDecrypted,
                FullyEncrypted,
                EncryptionInProgress,
                DecryptionInProgress,
                EncryptionPaused,
                DecryptionPaused
            }

            public enum EncryptionMethod
            {
                /// <summary>
                /// None through XTS_AES_256 run from 0 to 7, while Unknown is set to -1 so it lies
                /// outside that run.
                /// </summary>
                None,
                AES_128_WITH_DIFFUSER,
                AES_256_WITH_DIFFUSER,
                AES_128,
                AES_256,
                HARDWARE_ENCRYPTION,
                XTS_AES_128,
                XTS_AES_256,
                Unknown = -1
            }

            public enum ProtectionStatus
            {
                /// <summary>
                /// ProtectionOff is 0 and ProtectionOn is 1, with Unknown following at 2.
                /// </summary>
                ProtectionOff,
                ProtectionOn,
                Unknown
            }

            public enum LockStatus
            {
                Unlocked,
                Locked,
                Unknown
            }

            public enum Version
            {
                /// <summary>
                /// None is 0 and Unknown is 3, after the two named versions.
                /// </summary>
                None,
                Vista,
                Win7,
                Unknown
            }
        }
        #endregion
    }
    #endregion

    #region Realm Cache Version
    /// <summary>
    /// Plain holder of the same fields as FsDriveBitLocker, filled without a Realm, then turned
    /// into a record through Create.
    /// </summary>
    public sealed class FsDriveBitLockerCache : IRealmObjectCache
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string ConvertStatus { get; set; }
        public int PercentEncrypted { get; set; }
        public string EncryptionMethod { get; set; }
        public string ProtectionStatus { get; set; }
        public string LockStatus { get; set; }
        public string IdentificationField { get; set; }
        public string KeyProtectors { get; set; }

        /// <summary>
        /// Builds a new FsDriveBitLocker by copying every field one to one; the object returned is
        /// not yet added to any Realm.
        /// </summary>
        public RealmObject Create()
        {
            return new FsDriveBitLocker()
            {
                Id = this.Id,
                Name = this.Name,
                Version = this.Version,
                ConvertStatus = this.ConvertStatus,
                PercentEncrypted = this.PercentEncrypted,
                EncryptionMethod = this.EncryptionMethod,
                ProtectionStatus = this.ProtectionStatus,
                LockStatus = this.LockStatus,
                IdentificationField = this.IdentificationField,
                KeyProtectors = this.KeyProtectors
            };
        }
    }
    #endregion    
}
