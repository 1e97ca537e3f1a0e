/*
 * Facts view holding a product short name, which neither constructor sets.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewFacts : View
    {
        public ProductName.ProductShortName ProductShortName { get; set; }
        public ViewFacts() : base(SdViewType.Facts) {}
        public ViewFacts(string path) : base(path, SdViewType.Facts) {}
    }
}
