/*
 * Text whose content is built by string.Format over Format, using the values of those Items that
 * implement IGetValue.
 */
using System.Collections.Generic;
using Portable.Xaml.Markup;
using Diag.Database;

namespace Diag.Document
{
    [ContentProperty("Items")]
    public class TextFormat : Diag.Document.Text
    {
        public string Format { get; set; }
        public List<Diag.Document.Element> Items { get; set; } = new List<Diag.Document.Element>();

        protected override object ProcessRawText(Diag.ISdFile sdFile, IDbReader dbReader)
        {
            var itemToFormat = new List<object>();
            foreach (var item in Items)
            {
                // Items without IGetValue are skipped, so placeholders count only value items:
                // Format "{0}/{1}" with items [A, plain, B] prints the values of A and B.
                if (item is Diag.Document.IGetValue getter)
                    itemToFormat.Add(getter.GetValue(sdFile, dbReader));
            }
            return string.Format(Format, itemToFormat.ToArray());
        }
    }
}
