/*
 * View of type ArchiveGroups that carries a list of group names; the constructor sets the type
 * directly.
 */
using Diag.Database.Models.DalreLin;

using System.Collections.Generic;
namespace Diag.Script
{
    public sealed class ViewArchiveGroups : View
    {
        public List<string> Groups { get; set; } = new List<string>();
        public ViewArchiveGroups() {
            ViewType = SdViewType.ArchiveGroups; }
    }
}
