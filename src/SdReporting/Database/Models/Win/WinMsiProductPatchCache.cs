/*
 * Collects the values of one patch applied to a Windows Installer product and builds the stored
 * patch record from them.
 */
using Diag.Lib;
using MongoDB.Bson;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinMsiProductPatchCache : IRealmObjectCache
    {
        [Indexed] public string? ProductGuid { get; set; }
        [Indexed] public string? PatchGuid   { get; set; }
        public           string? Name        { get; set; }
        public           string? Installed   { get; set; }
        
        /// <summary>
        /// Copies the product and patch Guids, the name and the installed value into a new patch
        /// record, which is not yet added to a realm.
        /// </summary>
        public RealmObject Create()
        {
            return new WinMsiProductPatch()
            {
                ProductGuid = ProductGuid,
                PatchGuid   = PatchGuid,
                Name        = Name,
                Installed   = Installed
            };
        }
    }
}
