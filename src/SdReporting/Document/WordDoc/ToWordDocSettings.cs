/*
 * Holds the Word document's main part alongside the base report settings, with the output kind
 * fixed to WordDocument, so Word writers can reach the document body.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Diag.Document.WordDoc
{
    // Used to set Word Doc settings
    public class ToWordDocSettings : Settings
    {
        internal MainDocumentPart MainPart { get; }
        /// <summary>
        /// Read from MainPart on each access, so it follows whatever Body the document currently
        /// holds.
        /// </summary>
        internal Body Body => MainPart.Document.Body;

        public ToWordDocSettings(MainDocumentPart mainPart, Display display, SdDoc sdDoc, ISdFile sdFile, Database.IDbReader dbReader) : 
            base(display, Output.WordDocument, sdDoc, sdFile, dbReader)
        {
            MainPart = mainPart;
        }
    }
}
