using System.Collections.Generic;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Scripts
{
    /// <summary>
    /// How the files handed to ArchiveFileForDbWriteCmd.ArchiveFile are recorded: format, groups,
    /// views and owning product.
    /// </summary>
    public class ArchiveDbInfo
    {
        public SdArchiveFormat SdArchiveFormat { get; set; }
        public bool IsMaskSensitiveContent { get; set; }
        public List<string> Groups { get; set; } = new List<string>();
        public List<ViewArchiveFiles> Views { get; set; } = new List<ViewArchiveFiles>();
        public FamilyName.FamilyShortName FamilyShortName { get; set; }
        public ProductName.ProductShortName ProductShortName { get; set; }
    }
}
