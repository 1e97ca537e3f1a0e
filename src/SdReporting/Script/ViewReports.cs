/*
 * Reports view carrying a product short name, which is set only through the property and not by
 * the constructors.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewReports : View
    {
        public ProductName.ProductShortName ProductShortName { get; set; }
        public ViewReports() : base(SdViewType.Reports) {}
        public ViewReports(string path) : base(path, SdViewType.Reports) {}
    }
}
