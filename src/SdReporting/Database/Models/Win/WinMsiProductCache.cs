/*
 * Gathers the fields of one Windows Installer product, all of them nullable, and builds a
 * WinMsiProduct from them.
 */
using Diag.Lib;
using MongoDB.Bson;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{

    public sealed class WinMsiProductCache : IRealmObjectCache
    {
        public string?     Guid            { get; set; }
        public string?     Name            { get; set; }
        public string?     Version         { get; set; }
        public string?     InstallDate     { get; set; }
        public string?     InstallLocation { get; set; }
        public string?     InstallSource   { get; set; }
        public string?     LocalPackage    { get; set; }
        public string?     ModifyPath      { get; set; }
        public string?     Publisher       { get; set; }
        public string?     UninstallString { get; set; }
        /// <summary>
        /// Copies each field one to one into a new, unmanaged WinMsiProduct, which the caller must
        /// then add to a realm; a null Guid is passed on unchanged to the primary key.
        /// </summary>
        public RealmObject Create()
        {
            return new WinMsiProduct()
            {
                Guid            = Guid,
                Name            = Name,
                Version         = Version,
                InstallDate     = InstallDate,
                InstallLocation = InstallLocation,
                InstallSource   = InstallSource,
                LocalPackage    = LocalPackage,
                ModifyPath      = ModifyPath,
                Publisher       = Publisher,
                UninstallString = UninstallString,
            };
        }
    }
}
