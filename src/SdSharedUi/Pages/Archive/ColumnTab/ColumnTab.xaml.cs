/*
 * Lists the files inside a loaded zip archive in a data grid, one row per entry, and extracts the
 * selected rows into a folder the user picks. ColumnTab creates its view model and, while active,
 * binds the grid and the extract button to it. ColumnTabVm serves as the grid's ICreateDataTable,
 * building rows from ArchivePageVm's entries, so ArchivePageVm must be set before the grid
 * requests a table. Extraction collects the raw entry names of the selected rows and passes them
 * to a ShowArchiveExtract window.
 */
using Seltabex.Ui.CustomControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.IO;
using System.IO.Compression;
using Diag.Archive;
using Diag.Database;
using Diag.Ui.CustomControls;
using Diag.Ui.Dialogs;
using Diag.Ui.Lib;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Seltabex.Ui.Lib;

namespace Diag.Ui.Pages.Archive.ColumnTab
{
    /// <summary>
    /// Interaction logic for ColumnTab.xaml
    /// </summary>
    public partial class ColumnTab : ReactiveUserControl<ColumnTabVm>
    {
        public ArchivePageVm ArchivePageVm
        {
            get => ViewModel?.ArchivePageVm;
            set
            {
                // The constructor assigns ViewModel, so this guard only matters if ViewModel is
                // replaced with null.
                if (ViewModel == null)
                    return;
                ViewModel.ArchivePageVm = value;
            }
        }

        public ColumnTab()
        {
            InitializeComponent();

            ViewModel = new ColumnTabVm();
            this.WhenActivated(disposables =>
            {
                this.Bind(ViewModel,
                        vm => vm.SdDataGridVm,
                        v => v.sdDataGrid.ViewModel)
                    .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel,
                        vm => vm.ExtractCmd,
                        v => v.extractButton.Command)
                    .DisposeWith(disposables);

            });
        }
    }
    public class ColumnTabVm : ViewModel, ICreateDataTable
    {
        public string ViewPath { get; }

        public bool HasEncryptedColumns => false;

        [Reactive] public SdDataGridVm SdDataGridVm { get; set; }

        public ArchivePageVm ArchivePageVm { get; set; }

        [Reactive] public ReactiveCommand<Unit, Unit> ExtractCmd { get; set; }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            if (SdDataGridVm == null)
            {
                // Created once and reused on reactivation; passing this lets the grid call
                // CreateDataTable.
                SdDataGridVm = new SdDataGridVm(this);
                SdDataGridVm.SelectionUnit = System.Windows.Controls.DataGridSelectionUnit.FullRow;
            }

            // Recreated on each activation and disposed with that activation; a cancelled folder
            // dialog returns null or empty and extracts nothing.
            ExtractCmd = ReactiveCommand.Create<Unit>((p) =>
            {
                //Select a folder to extract the files to.
                string folder = SdFolderBrowserDialog.ShowDialog("Extract files to folder");
                if (folder.IsNullOrEmpty())
                    return;
                ExtractFilesTo(folder);
            }).DisposeWith(disposables);
        }
        public DataTable CreateDataTable(string name)
        {
            // Entries are loaded before iteration; name becomes the table name.
            ArchivePageVm.LoadZipArchiveEntries();
            DataTable table = CreateColumnDataTable(name);
            foreach (ZipArchiveEntry zipArchiveEntry in ArchivePageVm.ZipArchiveEntries)
            {
                // Directory and file name use the unescaped path for display, while column 4 keeps
                // the raw entry name that extraction needs.
                string unescapedEntryName = Sdz3File.UnescapePath(zipArchiveEntry.FullName);
                string dirName = ArchiveReader.GetDirectoryName(unescapedEntryName);
                string fileName = ArchiveReader.GetFileName(unescapedEntryName);
                // Skips the zip package's content-types part by exact file-name match.
                if(fileName == "[Content_Types].xml") continue;


                DataRow row = table.NewRow();
                row[0] = fileName;
                row[1] = GetExtension(Path.GetExtension(fileName));
                row[2] = GetArchiveType(zipArchiveEntry.FullName);
                row[3] = GetDisplayPath(dirName);
                row[4] = zipArchiveEntry.FullName;
                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Drops the leading dot: ".txt" gives "txt"; "" stays ""; null stays null because the
        /// lifted comparison is false and the ?. Substring yields null.
        /// </summary>
        private string GetExtension(string extension) => extension?.Length < 2 ? extension : extension?.Substring(1, extension.Length - 1);
        private string GetDisplayPath(string path)
        {
            // Example: "FileSystem/C:/Users/x" becomes "C:/Users/x", then "C/Users/x", then
            // "C\Users\x", so the drive colon is dropped.
            if (!path.StartsWith("FileSystem"))
                return path;
            return path.Replace("FileSystem/", string.Empty).Replace(":/", "/").Replace("/", "\\");
        }

        private string GetArchiveType(string fullName)
        {
            // Classifies by the top-level prefix of the raw entry name.
            if (fullName.StartsWith("FileSystem")) 
                return "FileSystem";
            return fullName.StartsWith("Documents") ? "Documents" : "Other";
        }

        private DataTable CreateColumnDataTable(string name)
        {
            // Column order fixes the indexes 0–4 written by CreateDataTable and read by
            // ExtractFilesTo; ArchiveFile alone passes false to DbColumn.
            DataTable dataTable = new DataTable(name)
            {
                Columns =
                {
                    new DataColumn("File", typeof(string))
                        .SetDbColumn(new DbColumn("File", "File", true)),
                    new DataColumn("Extension", typeof(string))
                        .SetDbColumn(new DbColumn("Extension", "Extension", true)),
                    new DataColumn("Type", typeof(string))
                        .SetDbColumn(new DbColumn("Type", "Type", true)),
                    new DataColumn("Path", typeof(string))
                        .SetDbColumn(new DbColumn("Path", "Path", true)),
                    new DataColumn("ArchiveFile", typeof(string))
                        .SetDbColumn(new DbColumn("ArchiveFile", "ArchiveFile", false)),
                }
            };

            return dataTable;
        }
        
        private void ExtractFilesTo(string folder)
        {
            if (SdDataGridVm?.DataGrid?.SelectedDataRowViews == null)
                return;
            
            //Check if the files come from more than one folder
            //if so, extract the full directory path
            Dictionary<string, bool> checkMultFiles = new Dictionary<string, bool>();

            //Add the files to extract.
            //Row indexes refer to the column definitions
            //in the CreateColumnDataTable method
            List<ArchiveExtract> archiveExtracts = new List<ArchiveExtract>();
            foreach (DataRowView selectRow in SdDataGridVm.DataGrid.SelectedDataRowViews)
            {
                // Column 3 is the display Path and column 4 is the raw ArchiveFile name.
                string path = selectRow.Row.ItemArray[3].ToString();
                string fullName = selectRow.Row.ItemArray[4].ToString();

                // The dictionary serves as a set of distinct display paths.
                if (!checkMultFiles.ContainsKey(path))
                    checkMultFiles[path] = true;

                archiveExtracts.Add(new ArchiveExtract(fullName, 
                    ArchiveExtract.ExtractType.SdArchiveFile));                
            }

            // Example: selecting files from two folders sets IsFullArchiveDir on every extract;
            // files from one folder keep the default.
            if (checkMultFiles.Count > 1)
            {
                foreach (var archiveExtract in archiveExtracts)
                {
                    archiveExtract.IsFullArchiveDir = true;
                }
            }

            ShowArchiveExtract showArchiveExtract = new ShowArchiveExtract()
            {
                ViewModel =
                {
                    ArchiveExtracts = archiveExtracts, Dest = folder,
                    UserData = ArchivePageVm.UserData
                }
            };
            showArchiveExtract.Show();
        }
    }
}
