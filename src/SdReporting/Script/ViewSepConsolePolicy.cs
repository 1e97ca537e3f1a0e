/*
 * View of type SepConsolePolicy, selected by a policy type string.
 */
using Diag.Database.Models.DalreLin;

namespace Diag.Script
{
    public class ViewSepConsolePolicy : View
    {
        public string PolicyType { get; set; }
        public ViewSepConsolePolicy() {
            ViewType = SdViewType.SepConsolePolicy;
        }
    }
}
