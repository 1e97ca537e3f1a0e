/*
 * View that, when converted with an sdFile, loads an SdDoc resource from the named assembly and
 * archives it at ArchivePath.
 */
using System;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;

namespace Diag.Script
{
    public class ViewFlowDocument : View {
        public string Dll         { get; set; }
        public string Resource    { get; set; }
        public string ArchivePath { get; set; }
        public ViewFlowDocument() : base(SdViewType.FlowDocument) {}
        /// <summary>
        /// Does nothing when Dll is empty. Load and archive failures are logged and swallowed. The
        /// base Path expansion is not called here.
        /// </summary>
        protected override void OnAsSdView(ISdFile sdFile) {
            try {
                if (System.ExtensionMethods.IsNullOrEmpty(Dll)) {
                    return;
                }
                Diag.Lib.Resource.Load<SdDoc>(Dll, Resource)
                   .SerializeAndArchive(sdFile, ArchivePath, Display.All);
            }
            catch (Exception e) {
                LogFile.Current.Write($"Exception: {e}");
            }
        }
    }
}
