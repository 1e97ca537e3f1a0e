/*
 * Builds the row context menu for a data grid and runs its commands on the selected rows. The
 * grid's SdCustomDataGrid keeps SelectedDataRowViews, the distinct rows behind the selected cells,
 * and every copy and export command reads rows from that list. Which menu items appear depends on
 * the ICreateDataTable type given to the constructor: archive queries add path copying, and
 * archive queries or ExpTreeDetail add file export. Copied text is tab-delimited with escaped
 * fields; CSV export goes through CsvWriter to a file the user picks. File export gathers
 * ArchiveExtract items from the selected rows and passes them to a ShowArchiveExtract window.
 */
using Seltabex.Ui.CustomControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Ui.Dialogs;
using Diag.Ui.Lib;
using ReactiveUI;
using Realms;
using Realms.Exceptions;
using Seltabex.Ui.Lib;

namespace Diag.Ui.CustomControls
{
    public class RowsMenu : ReactiveObject
    {
        private readonly SdDataGridVm _sdDataGridVm;
        /// <summary>
        /// True when the rows come from ArchiveGroupsQuery or ArchivesQuery; it adds the "Copy
        /// path(s)" item and allows file export.
        /// </summary>
        private readonly bool _isArchivesQuery;
        /// <summary>
        /// True for ExpTreeDetail sources; it allows file export but not path copying.
        /// </summary>
        private readonly bool _isExpTreeDetail;

        public ReactiveCommand<Unit, Unit> SelectAllCmd { get; set; }
        public ReactiveCommand<Unit, Unit> CopyRowsToClipboard { get; set; }
        public ReactiveCommand<Unit, Unit> CopyPathsToClipboard { get; set; }
        public ReactiveCommand<Unit, Unit> ExportCsvCmd { get; set; }
        public ReactiveCommand<Unit, Unit> ExportFilesCmd { get; set; }

        public RowsMenu(SdDataGridVm sdDataGridVm, ICreateDataTable createDataTable)
        {
            _sdDataGridVm = sdDataGridVm;
            _isArchivesQuery = IsArchivesQuery(createDataTable);
            _isExpTreeDetail = (createDataTable is ExpTreeDetail);

            SelectAllCmd = ReactiveCommand.Create<Unit>((p) => SelectAllRows());
            CopyRowsToClipboard = ReactiveCommand.Create<Unit>((p) => CopyRowsToClipboardText());
            CopyPathsToClipboard = ReactiveCommand.Create<Unit>((p) => CopyPathsToClipboardText());
            ExportCsvCmd = ReactiveCommand.Create<Unit>((p) => ExportCsv());
            ExportFilesCmd = ReactiveCommand.Create<Unit>((p) => ExportFiles());
        }

        private bool IsArchivesQuery(ICreateDataTable createDataTable)
        {
            if (createDataTable is ArchiveGroupsQuery) return true;
            if (createDataTable is ArchivesQuery) return true;
            return false;
        }

        /// <summary>
        /// Returns new MenuItem objects on each call, but they all share the command instances
        /// created in the constructor. Select, copy rows and CSV export are always present; the
        /// other two items depend on the source type flags.
        /// </summary>
        public IEnumerable<MenuItem> Create()
        {
            List<MenuItem> menuItems = new List<MenuItem>()
            {
                new MenuItem()
                {
                    Header = "Select all rows",
                    Command = SelectAllCmd,
                },
                new MenuItem()
                {
                    Header = "Copy Selected row(s) to clipboard",
                    Command = CopyRowsToClipboard,
                },
            };

            if (_isArchivesQuery)
            {
                menuItems.Add(new MenuItem()
                {
                    Header = "Copy path(s) to clipboard",
                    Command = CopyPathsToClipboard,
                });
            }

            menuItems.Add(new MenuItem()
            {
                Header = "Export selected row(s) as CSV...",
                Command = ExportCsvCmd,
            });

            if (_isArchivesQuery || _isExpTreeDetail)
            {
                menuItems.Add(new MenuItem()
                {
                    Header = "Export selected row(s) as files...",
                    Command = ExportFilesCmd,
                });
            }

            return menuItems;
        }

        private void SelectAllRows()
        {
            if (_sdDataGridVm == null) return;
            _sdDataGridVm.DataGrid.SelectAll();
        }

        /// <summary>
        /// Builds the clipboard text. The first line holds the column headers, and each selected
        /// row follows as a line of its ItemArray values, with a tab after each value. Lines end in
        /// CRLF. A null entry in the selection still adds an empty line.
        /// </summary>
        private string GetTabDelimitedCopyText()
        {
            StringBuilder csvBuilder = new StringBuilder();
            foreach (DataGridColumn dataGridColumn in _sdDataGridVm.DataGrid.Columns)
            {
                csvBuilder.Append(EscapeForTabDelimited(dataGridColumn.Header.ToString()));
                csvBuilder.Append('\t');
            }
            // Drops the tab after the last header before the line break.
            csvBuilder.Length -= 1;
            csvBuilder.Append("\r\n");
            foreach (DataRowView drv in _sdDataGridVm.DataGrid.SelectedDataRowViews)
            {
                if (drv != null)
                {
                    foreach (object obj in drv.Row.ItemArray)
                    {
                        csvBuilder.Append(EscapeForTabDelimited(obj.ToString()));
                        csvBuilder.Append('\t');
                    }
                }
                csvBuilder.Append("\r\n");
            }
            return csvBuilder.ToString();
        }

        /// <summary>
        /// Builds one line per selected row whose first item is an SdArchiveUi, joining the
        /// archive's Path and Name, for example Path "C:\a" and Name "x.zip" give "C:\a\x.zip".
        /// Other rows are skipped.
        /// </summary>
        private string GetPathsText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRowView drv in _sdDataGridVm.DataGrid.SelectedDataRowViews)
            {
                if (drv != null)
                {
                    if (drv.Row.ItemArray[0] is SdArchiveUi sdArchiveUi)
                    {
                        string path = System.IO.Path.Combine(sdArchiveUi.SdArchive.Path, sdArchiveUi.Name);
                        sb.Append(path);
                        sb.Append("\r\n");
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Characters that force a field into quotes in tab-delimited text: CR, LF, tab and double
        /// quote.
        /// </summary>
        private static char[] badtabdelimchars = new char[4] { '\r', '\n', '\t', '"' };

        /// <summary>
        /// Returns null as an empty string and plain text unchanged. Otherwise it doubles every
        /// quote and wraps the field in quotes, so a"b becomes "a""b" and a text with a tab inside
        /// stays one field.
        /// </summary>
        string EscapeForTabDelimited(string text)
        {
            if (text == null) return "";
            if (text.IndexOfAny(badtabdelimchars) < 0) return text;
            text = text.Replace("\"", "\"\"");
            return "\"" + text + "\"";
        }

        private void CopyRowsToClipboardText()
        {
            if (_sdDataGridVm == null) return;
            SdClipboard.SetText(GetTabDelimitedCopyText());
        }

        private void CopyPathsToClipboardText()
        {
            if (_sdDataGridVm == null) return;
            SdClipboard.SetText(GetPathsText());
        }

        private void ExportCsv()
        {
            if (_sdDataGridVm == null) return;
            ExportTable();
        }
        /// <summary>
        /// Asks for a target file; an empty result means the user cancelled. Any error during the
        /// write is logged with the file name and shown in a message box, so the export never
        /// throws out of the command.
        /// </summary>
        private void ExportTable()
        {            
            string filter = "Comma-Separated Values (*.csv)|*.csv";
            string filename = SdSaveFileDialog.ShowDialog("Export Rows...", filter, ".csv", "export.csv");
            if (filename.IsNullOrEmpty()) return;
            try
            {
                ExportRowsToCsv(filename);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, "Could not export rows to '" + filename + "'");
                SdMessageBox.Show("The rows could not be exported. " + ex.Message);
            }
        }

        /// <summary>
        /// Writes to the file as UTF-8, replacing any existing content. The header row is written
        /// even when no rows are selected. A single array of the grid's column count is reused for
        /// the header and for each row, and each row fills its first cols values from ItemArray.
        /// </summary>
        private void ExportRowsToCsv(string filename)
        {
            using (StreamWriter sw = new StreamWriter(filename, false, Encoding.UTF8))
            {
                CsvWriter csvWriter = new CsvWriter(sw, true);
                int cols = _sdDataGridVm.DataGrid.Columns.Count;
                string[] columns = new string[cols];
                for (int i = 0; i < cols; i++)
                {
                    columns[i] = _sdDataGridVm.DataGrid.Columns[i].Header.ToString();
                }
                csvWriter.WriteRow(columns);

                foreach (DataRowView drv in _sdDataGridVm.DataGrid.SelectedDataRowViews)
                {
                    if (drv != null)
                    {
                        for (int i = 0; i < cols; i++)
                        {
                            columns[i] = drv.Row.ItemArray[i].ToString();
                        }
                        csvWriter.WriteRow(columns);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a destination folder; an empty result means the user cancelled.
        /// </summary>
        private void ExportFiles()
        {
            if (_sdDataGridVm == null) return;
            string dest = SdFolderBrowserDialog.ShowDialog("Extract files to folder");
            if (dest.IsNullOrEmpty()) return;
            ExportFiles(dest);
        }

        /// <summary>
        /// Turns each selected row into an ArchiveExtract by the type of its first item. An
        /// SdArchiveUi is used directly. An ImageWithTextFile is looked up through the database
        /// reader as the SdArchive whose DatabaseTypeId equals its FsFileId, and rows with no such
        /// record are skipped. An ImageWithNoContent becomes a NotCollected extract of its file.
        /// Rows of any other type add nothing.
        /// </summary>
        private void ExportFiles(string dest)
        {
            List<ArchiveExtract> archiveExtracts = new List<ArchiveExtract>();
            using (IDbReader dbReader = _sdDataGridVm.UserData.DbFile.GetDbReader())
            {
                foreach (DataRowView drv in _sdDataGridVm.DataGrid.SelectedDataRowViews)
                {
                    if (drv != null)
                    {
                        if (drv.Row.ItemArray[0] is SdArchiveUi sdArchiveUi)
                        {
                            archiveExtracts.Add(new ArchiveExtract(sdArchiveUi));
                            continue;
                        }
                        if (drv.Row.ItemArray[0] is ImageWithTextFile imageWithTextFile)
                        {
                            SdArchive sdArchive = dbReader.All<SdArchive>().Filter($"{nameof(SdArchive.DatabaseTypeId)} == $0", $"{imageWithTextFile.FsFileId}").FirstOrDefault();
                            if (sdArchive != null)
                            {
                                // Hands on a clone, not the record read from the database, because
                                // the list is used after the reader is disposed at the end of the
                                // using block. IsEncrypted is copied from the database record.
                                archiveExtracts.Add(new ArchiveExtract(sdArchive.Clone()) { IsEncrypted = sdArchive.IsEncrypted });
                                continue;
                            }
                            continue;
                        }
                        if (drv.Row.ItemArray[0] is ImageWithNoContent imageWithNoContent)
                        {
                            archiveExtracts.Add(new ArchiveExtract(imageWithNoContent.File, ArchiveExtract.ExtractType.NotCollected));
                            continue;
                        }
                    }
                }
            }
            // Opens the extract window only if at least one row produced an extract. The window is
            // shown without blocking, and the extraction itself runs in that window.
            if (archiveExtracts.Count > 0)
            {
                try
                {
                    ShowArchiveExtract showArchiveExtract = new ShowArchiveExtract()
                    {
                        ViewModel =
                        {
                            ArchiveExtracts = archiveExtracts,
                            Dest = dest,
                            UserData = _sdDataGridVm.UserData
                        }
                    };
                    showArchiveExtract.Show();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
