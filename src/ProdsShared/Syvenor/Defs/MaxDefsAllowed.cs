/*
 * Overrides the maximum definition count for one folder, matched by folder name ignoring case.
 */
namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    public class MaxDefsAllowed
    {
        public string DefDirName { get; set; }
        public int MaxDefs { get; set; }
    }
}
