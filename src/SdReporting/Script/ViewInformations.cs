/*
 * Informations view carrying a product short name, which both constructors leave at its enum
 * default.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewInformations : View
    {
        public ProductName.ProductShortName ProductShortName { get; set; }
        public ViewInformations() : base(SdViewType.Informations) {}
        public ViewInformations(string path) : base(path, SdViewType.Informations) {}
    }
}
