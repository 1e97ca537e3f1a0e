using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Ui.Lib;
using ReactiveUI.Fody.Helpers;
using Realms;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Shows one archived item. It resolves the item from the database or from the caller, extracts
    /// or decrypts it to the private temp directory, and then picks an HTML, SQL or text editor
    /// from its format.
    /// </summary>
    public class EditorItemVm : ViewModel, IEditorTextVmInstance
    {
        public EditorTextVm EditorTextVm { get; set; } = new EditorTextVm();
        private readonly UserData _userData;
        private readonly SdViewType _viewType;
        private readonly ViewEditorItem _viewEditorItem;

        public EditorItemVm(UserData userData, SdViewType viewType, ViewEditorItem viewEditorItem)
        {
            _userData = userData;
            _viewType = viewType;
            _viewEditorItem = viewEditorItem;
        }

        /// <summary>
        /// A caller may set EditorViewModel before activation, and then the archive is not read
        /// again.
        /// </summary>
        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Only load the data when the data has not already been set from outside
            if (EditorViewModel == null)
            {
                ReadFromArchive();
            }
        }

        protected override void OnDeactivation()
        {
        }

        /// <summary>
        ///     Read the data from the archive and either decrypt it or write it out.
        ///     Then decide on what to display it as
        /// </summary>
        private void ReadFromArchive()
        {
            // The reader is disposed once DisplayItem returns, so everything needed from the
            // database must be copied into the DTO first.
            using (var dbReader = _userData.DbFile.GetDbReader())
            {
                var dbSdArchive = GetArchiveItem(dbReader);
                if (dbSdArchive == null)
                {
                    MessageBox.Show("Unable to locate file in database");
                    return;
                }

                DisplayItem(dbSdArchive);
            }
        }

        private void DisplayItem(SdArchiveUiDto dbSdArchive)
        {
            if (_userData.ArchiveReader == null)
            {
                EditorViewModel = null;
                MessageBox.Show("Unable to use the archive as it is not present.");
                return;
            }

            // The decrypt status is set before the archive is checked for extraction, so the
            // status bar reflects encryption even when extraction later fails.
            DecryptUi = DecryptUtil.SetDecryptStatus(dbSdArchive.IsEncrypted, DecryptUi, _userData.DecryptionKey);
            // This path is used only for decrypted output. The unencrypted branch replaces it with
            // whatever path the archive reader returns.
            var file = Path.Combine(_userData.PrivateTemp.ArchiveDir, Path.GetFileName(dbSdArchive.ArchivePath));
            try
            {
                if (dbSdArchive.IsEncrypted)
                {
                    DecryptUi.DecryptionService(_userData);
                    var bytes = _userData.ArchiveReader.ReadAsBytes(dbSdArchive.ArchivePath);
                    var decryptedBytes = _userData.DecryptionKey.DecryptAsBytes(bytes);
                    File.WriteAllBytes(file, decryptedBytes);
                }
                else
                {
                    file = _userData.ArchiveReader.Read(dbSdArchive.ArchivePath, _userData.PrivateTemp.ArchiveDir);
                }

                // Any format other than Html or Sqlite, including unknown ones, falls through to the
                // text editor.
                switch (dbSdArchive.Format)
                {
                    case SdArchiveFormat.Html:
                        EditorViewModel = new EditorHtmlVm(file);
                        break;
                    case SdArchiveFormat.Sqlite:
                        EditorViewModel = new EditorSqlVm(file);
                        break;
                    default:
                        EditorViewModel = new EditorTextVm(file, dbSdArchive.Encoding, dbSdArchive.Format);
                        break;
                }
            }
            catch (InvalidOperationException ex)
            {
                LogFile.Current.Write(ex);
                // Probably not added to the database
                if (ex.HResult == -2146233079)
                {
                    MessageBox.Show("The file was not archived during the data collection.");
                }
                else
                {
                    LogFile.Current.Write(ex);
                    // Is probably an incorrect key
                    MessageBox.Show("Error decrypting file: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                MessageBox.Show("Error decrypting file: " + ex.Message);
            }
        }

        /// <summary>
        ///     Get the SdArchive from either the database or create one for the single file being sent
        /// </summary>
        /// <param name="dbReader">Database connection to use for queries</param>
        private SdArchiveUiDto GetArchiveItem(IDbReader dbReader)
        {
            // An unhandled DbType, or an SdArchive id not found in the database, returns null, and
            // ReadFromArchive then reports that the file is missing.
            switch (_viewEditorItem.DbType)
            {
                case ViewEditorItem.IdDbType.FsArchive:
                    return FindUsingFsFile(dbReader);
                case ViewEditorItem.IdDbType.SdArchive:
                    var archive = dbReader.Find<SdArchive>(_viewEditorItem.Id);
                    if (archive != null)
                    {
                        return new SdArchiveUiDto(archive);
                    }
                    return null;
                case ViewEditorItem.IdDbType.SdArchiveNonDb:
                    return new SdArchiveUiDto(_viewEditorItem.SdArchiveNonDb);
                case ViewEditorItem.IdDbType.ArchivePath:
                    // Only Path is set here, so the DTO gets default format, encoding and
                    // encryption values and is shown as unencrypted text.
                    return new SdArchiveUiDto(new SdArchive
                    {
                        Path = _viewEditorItem.Id
                    });
                default:
                    return null;
            }
        }

        /// <summary>
        ///     Given a file system file find the database equivalent that was archived
        ///     This is used when an index is formed but there is multiple entries for it
        ///     E.g. a webpage can be captured multiple times over the life of a data collection
        ///     This allows you to select the version to view
        /// </summary>
        private SdArchiveUiDto FindUsingFsFile(IDbReader dbReader)
        {
            var sdArchives = dbReader.All<SdArchive>()
                .Filter("DatabaseTypeId == $0", _viewEditorItem.Id).ToList();
            // The version selector is shown only when the same file was captured more than once.
            IsTypesDisplayed = sdArchives.Count > 1;
            if (sdArchives.Count == 0)
            {
                return null;
            }

            SdArchiveItems = new List<SdArchiveUiDto>();
            foreach (var sdArchive in sdArchives)
            {
                SdArchiveItems.Add(new SdArchiveUiDto(sdArchive));
            }

            // The first matching record is shown by default and is marked both in IsSelected and
            // in SelectedSdArchiveItem, which OnSdArchiveItemChanged relies on staying in step.
            const int first = 0;
            SdArchiveItems[first].IsSelected = true;
            SelectedSdArchiveItem = SdArchiveItems[first];
            return SdArchiveItems[first];
        }

        /// <summary>
        /// IsSelected marks the version currently shown and SelectedSdArchiveItem is the one picked
        /// in the combo box. When the two differ, the flags are swapped and the new version is
        /// displayed.
        /// </summary>
        public void OnSdArchiveItemChanged()
        {
            var selected = SdArchiveItems.Find(p => p.IsSelected);
            if (selected == null)
            {
                // If nothing is flagged, the current selection is flagged so the two stay in step,
                // and nothing is reloaded.
                SelectedSdArchiveItem.IsSelected = true;
                return;
            }

            // Picking the version already shown, compared by archive path, does nothing.
            if (SelectedSdArchiveItem == null || SelectedSdArchiveItem.ArchivePath == selected.ArchivePath)
            {
                return;
            }

            selected.IsSelected = false;
            SelectedSdArchiveItem.IsSelected = true;
            DisplayItem(SelectedSdArchiveItem);
        }

        [Reactive] public bool IsTypesDisplayed { get; set; }
        [Reactive] public DecryptUi DecryptUi { get; set; }
        [Reactive] public List<SdArchiveUiDto> SdArchiveItems { get; set; }
        [Reactive] public SdArchiveUiDto SelectedSdArchiveItem { get; set; }
        [Reactive] public ViewModel EditorViewModel { get; set; }
    }
}
