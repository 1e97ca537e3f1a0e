/*
 * Archive view holding a Field and Value pair; both constructors set the ArchiveGroups view type.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewArchives : View
    {
        public string Field { get; set; }
        public string Value { get; set; }
        public ViewArchives() : base(SdViewType.ArchiveGroups) {}

        public ViewArchives(string path) : base(path, SdViewType.ArchiveGroups) {}
    }
}
