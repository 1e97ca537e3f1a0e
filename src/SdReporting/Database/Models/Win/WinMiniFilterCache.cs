/*
 * Plain holder for one mini-filter row: its type text, name, instance count, altitude, frame,
 * volume, drive letter, instance name and status. Create turns these values into a Realm
 * WinMiniFilter record.
 */
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinMiniFilterCache : IRealmObjectCache
    {
        public string FilterTypeStr { get; set; }
        public string Name { get; set; }
        public int NumInstances { get; set; }
        public int Altitude { get; set; }
        public int Frame { get; set; }
        public string VolumeName { get; set; }
        public string DriveLetter { get; set; }
        public string InstanceName { get; set; }
        public string VlStatus { get; set; }
        /// <summary>
        /// Copies all nine properties into a new WinMiniFilter. A property added here must also be
        /// added to this initializer, or its value is dropped.
        /// </summary>
        public RealmObject Create()
            => new WinMiniFilter() 
            { 
                FilterTypeStr = this.FilterTypeStr,
                Name = this.Name,
                NumInstances = this.NumInstances,
                Altitude = this.Altitude,
                Frame = this.Frame,
                VolumeName = this.VolumeName,
                DriveLetter = this.DriveLetter,
                InstanceName = this.InstanceName,
                VlStatus = this.VlStatus
            };
    }
}
