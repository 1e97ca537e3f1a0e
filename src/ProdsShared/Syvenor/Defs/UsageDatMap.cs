namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    /// <summary>Map from Usage entry to a filename, backward compatibility.</summary>
    public class UsageDatMap
    {
        /// <summary>Usage.Dat entry, e.g. SAPScan</summary>
        public string UsageDatEntry { get; set; }

        /// <summary>Filename. E.g. LuSap.DAT</summary>
        public string Filename { get; set; }

        /// <summary>Title. E.g. SapExtractDat</summary>
        public string Title { get; set; }


        /// <summary>Map from Usage.Dat filename to full path on filesystem.</summary>
        /// <param name="usageDatEntry">Usage.Dat entry, e.g. SAPScan</param>
        /// <param name="filename">Filename. E.g. LuSap.DAT</param>
        public UsageDatMap(string usageDatEntry, string filename)
        {
            // Title stays null when this two-argument constructor is used.
            UsageDatEntry = usageDatEntry;
            Filename      = filename;
        }


        /// <summary>Map from Usage.Dat filename to full path on filesystem, with a title.</summary>
        /// <param name="usageDatEntry">Usage.Dat entry, e.g. SAPScan</param>
        /// <param name="filename">Filename. E.g. LuSap.DAT</param>
        /// <param name="title">Title (optional). E.g. SapExtractDat</param>
        public UsageDatMap(string usageDatEntry, string filename, string title) : this(usageDatEntry, filename)
        {
            // Chains to the two-argument constructor, so entry and filename are set first.
            Title = title;
        }
    }
}
