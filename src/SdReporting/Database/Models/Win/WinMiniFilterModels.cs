/*
 * Describes Windows minifilter entries and the volumes they attach to as Realm-stored records,
 * plus a plain cache object that turns gathered volume values into a record. WinMiniFilter keeps
 * its kind as a string and reads it back as an enum through SdConvert.GetEnum. Every stored
 * property carries DoNotNotify, so the PropertyChanged weaver adds no change events to them.
 */
using Diag.Lib;
using PropertyChanged;
using Realms;

#pragma warning disable CS8981 // The type name only contains lower-cased ascii characters.

namespace Diag.Database.Models.Win
{
    [Preserve(AllMembers = true)]
    public sealed class WinMiniFilter : RealmObject
    {
        [Preserve]
        public WinMiniFilter()
        {
        }
        
        #region RealmProperties
        /// <summary>
        /// Indexed because filter and instance rows share this type and are told apart by this
        /// string.
        /// </summary>
        [DoNotNotify] [Indexed]
        [Preserve]
        public string FilterTypeStr { get; set; }
        /// <summary>
        /// Getter only, with no backing field: the enum is parsed from FilterTypeStr on each read,
        /// so code that sets the kind must write FilterTypeStr.
        /// </summary>
        public Enums.FilterType FilterType
        {
            get => SdConvert.GetEnum<Enums.FilterType>(FilterTypeStr);
        }
        
        [DoNotNotify] [Indexed]
        [Preserve]
        public string Name { get; set; }
        
        [DoNotNotify]
        [Preserve]
        public int NumInstances { get; set; }
        
        [DoNotNotify]
        [Preserve]
        public int Altitude { get; set; }
        
        [DoNotNotify]
        [Preserve]
        public int Frame { get; set; }
        
        [DoNotNotify]
        [Preserve]
        public string? VolumeName { get; set; }
        
        [DoNotNotify]
        [Preserve]
        public string? DriveLetter { get; set; }
        
        [DoNotNotify]
        [Preserve]
        public string? InstanceName { get; set; }
        
        [DoNotNotify]
        [Preserve]
        public string? VlStatus { get; set; }
        #endregion
        
        
        #region Enums

        public class Enums
        {
            /// <summary>
            /// The values that FilterTypeStr is read back into: a row describes either a filter or
            /// one of its instances.
            /// </summary>
            public enum FilterType
            {
                Filter, Instance
            }
        }
        #endregion
        
    }
    
    /// <summary>
    /// Holds volume values in ordinary properties until Create builds the stored record from them.
    /// </summary>
    public sealed class WinMiniFilterVolumeCache : IRealmObjectCache
    {
        public string?           DosName       { get; set; }
        public  string?          VolumeName    { get; set; }
        public  string?          FileSystem    { get; set; }
        public  string?          Status        { get; set; }

        /// <summary>
        /// Copies all four values into a new WinMiniFilterVolume; the object is returned unmanaged,
        /// so the caller still has to add it to a realm.
        /// </summary>
        public RealmObject Create()
        {
            return new WinMiniFilterVolume()
            {
                DosName    = DosName,
                VolumeName = this.VolumeName,
                FileSystem = FileSystem,
                Status     = this.Status,
            };
        }
    }

    [Preserve(AllMembers = true)]
    public sealed class WinMiniFilterVolume : RealmObject
    {
        [Preserve]
        public WinMiniFilterVolume()
        {
        }
        
        #region RealmProperties
        [DoNotNotify]
        [Preserve]
        public string? DosName { get; set; }
        
        [DoNotNotify]
        [Preserve]
        public string? VolumeName { get; set; }
        
        [DoNotNotify]
        [Preserve]
        public string? FileSystem { get; set; }
        
        /// <summary>
        /// Unlike the other volume fields, this one is declared non-nullable, while the cache's
        /// Status is nullable.
        /// </summary>
        [DoNotNotify]
        [Preserve]
        public string Status { get; set; }
        #endregion

    }
}
