/*
 * View of type RocksDb pointing at a directory; Dir is stored as given and is not map-expanded.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewRocksDb : View
    {
        public string Dir { get; set; }
        public ViewRocksDb() : base(SdViewType.RocksDb) {}
        public ViewRocksDb(string viewPath, string dir) : base(viewPath, SdViewType.RocksDb) {
            Dir = dir;
        }
    }
}
