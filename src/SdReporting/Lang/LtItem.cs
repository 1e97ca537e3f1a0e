/*
 * Describes one localizable string: its id, text, destination database kind and typed parameters;
 * Parameters starts as an empty list.
 */
using System;
using System.Collections.Generic;

namespace Diag.Lang
{
    public class LtItem
    {
        public string LtId { get; set; }
        public string Text { get; set; }
        public DestDbType DestDb { get; set; }

        public List<LtParameter> Parameters { get; set; } = new List<LtParameter>();
    }

    public class LtParameter
    {
        public string Id { get; set; }
        public Type Type { get; set; }
    }
}
