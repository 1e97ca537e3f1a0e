/*
 * Container of LtItem entries; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace Diag.Lang
{
    public class LtStrings
    {
        public List<LtItem> Items { get; set; } = new List<LtItem>();
    }
}
