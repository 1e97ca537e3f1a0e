/*
 * Stores one feature of a Windows Installer product, tied to its product only by the ProductGuid
 * string, not by a Realm relationship.
 */
using MongoDB.Bson;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    [Preserve(AllMembers = true)]
    public sealed class WinMsiProductFeature : RealmObject
    {
        [Preserve]
        public WinMsiProductFeature()
        {
        }
        
        #region RealmProperties
        /// <summary>
        /// Indexed so that all features of one product can be found by matching this value against
        /// WinMsiProduct.Guid.
        /// </summary>
        [DoNotNotify]  [Indexed]
        public string ProductGuid { get; set; }

        [DoNotNotify]    [Indexed]
        public string Name { get; set; }
        
       [DoNotNotify]
        public string? ParentName { get; set; }
        
        [DoNotNotify]
        public string InstallState { get; set; }
        
        /// <summary>
        /// Integer form kept next to the InstallState text.
        /// </summary>
        [DoNotNotify]
        public int InstallStateI { get; set; }
        #endregion

    }
}
