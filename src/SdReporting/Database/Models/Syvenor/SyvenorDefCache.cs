using Realms;

namespace Diag.Database.Models.Syvenor
{
    /// <summary>
    /// Detached holder for definition metadata. Every field is nullable and copied as is. A
    /// property added to SyvenorDef must also be added here and in Create, or its value is dropped.
    /// </summary>
    public sealed class SyvenorDefCache : IRealmObjectCache
    {
        public string? Id { get; set; }
        public string? ProductShortNameStr { get; set; }
        public string? DefName { get; set; }
        public string? DirName { get; set; }
        public string? DefType { get; set; }
        public string? DefDir { get; set; }
        public string? DefDirId { get; set; }
        public string? DefInfo { get; set; }
        public string? DefInfoId { get; set; }
        public string? DefInfoArchiveId { get; set; }
        public string? UsageDat { get; set; }
        public string? UsageDatId { get; set; }
        public string? UsageDatArchiveId { get; set; }
        public string? Usage2Type { get; set; }
        public string? Usage2 { get; set; }
        public string? Usage2Id { get; set; }
        public string? CatalogDat { get; set; }
        public string? CatalogDatId { get; set; }
        public string? CatalogDatArchiveId { get; set; }
        public string? Grd { get; set; }
        public string? GrdId { get; set; }
        public string? GrdArchiveId { get; set; }

        /// <summary>
        /// Builds an unmanaged SyvenorDef with a one-to-one copy of every field. Nulls are carried
        /// over unchanged.
        /// </summary>
        public RealmObject Create()
        {
            return new SyvenorDef
            {
                Id = this.Id,
                ProductShortNameStr = this.ProductShortNameStr,
                DefName = this.DefName,
                DirName = this.DirName,
                DefType = this.DefType,
                DefDir = this.DefDir,
                DefDirId = this.DefDirId,
                DefInfo = this.DefInfo,
                DefInfoId = this.DefInfoId,
                DefInfoArchiveId = this.DefInfoArchiveId,
                UsageDat = this.UsageDat,
                UsageDatId = this.UsageDatId,
                UsageDatArchiveId = this.UsageDatArchiveId,
                Usage2Type = this.Usage2Type,
                Usage2 = this.Usage2,
                Usage2Id = this.Usage2Id,
                CatalogDat = this.CatalogDat,
                CatalogDatId = this.CatalogDatId,
                CatalogDatArchiveId = this.CatalogDatArchiveId,
                Grd = this.Grd,
                GrdId = this.GrdId,
                GrdArchiveId = this.GrdArchiveId,
            };
        }
    }
}
