/*
 * Stores one Windows Installer product per row, keyed by its Guid. Name is indexed for lookups,
 * and only InstallDate, InstallLocation, InstallSource, ModifyPath, Publisher and UninstallString
 * are declared nullable.
 */
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    [Preserve(AllMembers = true)]
    public sealed class WinMsiProduct : RealmObject
    {
        [Preserve]
        public WinMsiProduct()
        {
        }

        #region RealmProperties
        /// <summary>
        /// As the primary key, each Guid can appear in one row only; adding a second object with
        /// the same Guid fails unless the add is done in update mode.
        /// </summary>
        [DoNotNotify][PrimaryKey]
        public string Guid { get; set; }
        
        [DoNotNotify]  [Indexed]
        public string Name { get; set; }
        
        [DoNotNotify]
        public string Version { get; set; }
        
        [DoNotNotify]
        public string? InstallDate { get; set; }
        
        [DoNotNotify]
        public string? InstallLocation { get; set; }
        
        [DoNotNotify]
        public string? InstallSource { get; set; }
        
        [DoNotNotify]
        public string LocalPackage { get; set; }
        
        [DoNotNotify]
        public string? ModifyPath { get; set; }
        
        [DoNotNotify]
        public string? Publisher { get; set; }
        
        [DoNotNotify]
        public string? UninstallString { get; set; }
        #endregion
        
    }
}
