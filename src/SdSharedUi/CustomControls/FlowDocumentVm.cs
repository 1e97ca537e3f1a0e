/*
 * Reads one document from the current user's archive when the view model activates, prepares it
 * with the display limit and converts it into a WPF FlowDocument exposed to the view. The
 * constructor only stores where the document comes from; nothing is loaded until activation.
 */
using System.Reactive.Disposables;
using System.Windows.Documents;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Diag.Ui.Document.FlowDoc;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using static Diag.Document.Display;

namespace Diag.Ui.CustomControls
{
    public class FlowDocumentVm : ViewModel
    {
        private IDbConfig _dbConfig;
        private SdViewType _viewType;
        private ViewFlowDocument _viewFlowDocument;

        /// <summary>
        /// Assigning this raises a change notification, so a view bound to it shows the document
        /// built during activation.
        /// </summary>
        [Reactive]
        public System.Windows.Documents.FlowDocument FlowDocument { get; set; }

        /// <summary>
        /// Leaves _viewFlowDocument null, so this instance cannot be activated, because activation
        /// reads its ArchivePath.
        /// </summary>
        public FlowDocumentVm() { }

        public FlowDocumentVm(IDbConfig dbConfig, SdViewType viewType, ViewFlowDocument viewFlowDocument)
        {
            _dbConfig = dbConfig;
            _viewType = viewType;
            _viewFlowDocument = viewFlowDocument;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            UserData user = Properties.Current.UserData;
            // The document is loaded on each activation from the current user's archive; _dbConfig
            // and _viewType are not used here.
            var sdDoc = SdDoc.LoadFromArchive(user.ArchiveReader, _viewFlowDocument.ArchivePath, user.Version);

            // DisplayMax comes from the statically imported Display class.
            sdDoc.BeforeDisplay(Properties.Current.UserData, DisplayMax);
            // Conversion comes after BeforeDisplay, so it works on the prepared document.
            var convert = new ToFlowDoc(sdDoc, user);
            FlowDocument = convert.Create(DisplayMax);
        }
    }
}
