/*
 * Collects the values of one product feature and builds a WinMsiProductFeature from them.
 */
using Diag.Lib;
using MongoDB.Bson;
using PropertyChanged;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinMsiProductFeatureCache : IRealmObjectCache
    {
        public string? ProductGuid { get; set; }
        public string? Name { get; set; }
        public string? ParentName { get; set; }
        public string? InstallState { get; set; }
        public int InstallStateI { get; set; }
        
        /// <summary>
        /// Copies all five values into a new, unmanaged feature record, including the nullable
        /// strings, which go into non-nullable properties as they are.
        /// </summary>
        public RealmObject Create()
        {
            return new WinMsiProductFeature()
            {
                ProductGuid  = ProductGuid,
                Name         = Name,
                ParentName   = ParentName,
                InstallState = InstallState,
                InstallStateI = InstallStateI
            };
        }
    }
}
