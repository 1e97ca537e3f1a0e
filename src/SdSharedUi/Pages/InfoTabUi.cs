/*
 * Wraps one SdInfoTab database row for display as a selectable tab. It exposes the tab's title,
 * product short name and archive path, plus a click command supplied by the owning page.
 * CreateFlowDocument turns the archive item into a condensed FlowDocument. If the user data has no
 * archive file, it shows a one-paragraph notice instead. A successfully loaded SdDoc is cached, so
 * later calls return without rebuilding.
 */
using Diag.Document;
using Diag.Ui.Document.FlowDoc;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Documents;
using Paragraph = System.Windows.Documents.Paragraph;

namespace Diag.Ui.Pages
{
    public class InfoTabUi : ReactiveObject
    {
        public const string NoArchiveFile = "Unable to use the archive as it is not present.";

        [Reactive]
        public bool IsSelected { get; set; }

        public string ComponentShortName { get; set; }

        public string ArchivePath { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The command is passed in by the owner and may be null, as on the Enforce Server page.
        /// </summary>
        public ReactiveCommand<InfoTabUi, Unit> ClickCmd { get; }

        [Reactive]
        public FlowDocument FlowDocument { get; set; }

        public SdDoc SdDoc { get; private set; }

        /// <summary>
        /// Serves as the "already loaded" guard for CreateFlowDocument. It is set only after the
        /// archive item loads and passes BeforeDisplay.
        /// </summary>
        private SdDoc _sdDoc;

        public InfoTabUi(
            Database.Models.DalreLin.SdInfoTab sdInfoTab,
            ReactiveCommand<InfoTabUi, Unit> clickCmd
        )
        {
            ComponentShortName = sdInfoTab.ProductShortNameStr;
            ArchivePath = sdInfoTab.ArchivePath;
            ClickCmd = clickCmd;

            Title = sdInfoTab.Title;
        }

        public void CreateFlowDocument(UserData userData)
        {
            // Only a successful archive load sets the cache. The no-archive placeholder path and
            // the failure path leave it null, so those cases are rebuilt on every call.
            if (_sdDoc != null)
            {
                return;
            }

            try
            {
                if (userData.Sdz3File == null)
                {
                    var paragraph = new Paragraph();
                    paragraph.Inlines.Add(new Run(NoArchiveFile));

                    FlowDocument = new FlowDocument();
                    FlowDocument.Blocks.Add(paragraph);
                }
                else
                {
                    var sdDoc = SdDoc.LoadFromArchive(userData.ArchiveReader, ArchivePath,
                        userData.Version);
                    // BeforeDisplay is given Display.All, while the FlowDocument below is rendered
                    // with Display.Condensed.
                    sdDoc.BeforeDisplay(userData, Display.All);
                    _sdDoc = sdDoc;
                    SdDoc = sdDoc;

                    var toXaml = new ToFlowDoc(sdDoc, userData);
                    FlowDocument = toXaml.Create(Display.Condensed);
                }
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                // The message box runs on whichever thread calls this method, and FlowDocument is
                // cleared so no partial content is bound.
                MessageBox.Show("Error reading archive item " + ArchivePath + ".  Error Message is: " + e.Message + " ");
                FlowDocument = null;
            }
        }
    }
}
