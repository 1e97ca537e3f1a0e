/*
 * Describes an engine definition folder together with its UsageDatMap entries. The list starts
 * empty unless one is supplied.
 */
using System.Collections.Generic;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    public class EngineMapDef : MapDef
    {
        public List<UsageDatMap> UsageDatMaps { get; set; } = new List<UsageDatMap>();

        public EngineMapDef(string defDirName) : base(defDirName) { }
        public EngineMapDef(string defDirName, List<UsageDatMap> usageDatMaps) : base(defDirName)
        {
            UsageDatMaps = usageDatMaps;
        }
    }
}
