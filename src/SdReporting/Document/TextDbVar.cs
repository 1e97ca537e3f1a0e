/*
 * Resolves text as the Value of the SdVar record found by the element's Id, or null when no record
 * is found.
 */
namespace Diag.Document {
    public class TextDbVar : Text {
        protected override object ProcessRawText(ISdFile sdFile, Database.IDbReader dbReader) {
            var sdVar = dbReader.Find<Database.Models.DalreLin.SdVar>(Id);

            return sdVar?.Value;
        }
    }
}
