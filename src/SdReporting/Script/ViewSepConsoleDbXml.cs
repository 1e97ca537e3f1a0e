/*
 * View of type SepConsoleDbXml, filtered by a list of types and a list of group names; both lists
 * start empty.
 */
using Diag.Database.Models.DalreLin;

using System.Collections.Generic;

namespace Diag.Script
{
    public class ViewSepConsoleDbXml : View
    {
        public List<string> Types      { get; set; } = new List<string>();
        public List<string> GroupNames { get; set; } = new List<string>();
        public ViewSepConsoleDbXml() { ViewType = SdViewType.SepConsoleDbXml; }
    }
}
