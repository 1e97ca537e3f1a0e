/*
 * Extracts a list of archive entries to a destination folder on a background task while the dialog
 * shows progress. Activation records the total, subscribes to two flags and starts the loop with
 * Task.Run. The loop writes the current name and size into private fields and raises
 * IsFileUpdated; the main-thread subscription copies them to the bound properties. Each failure is
 * stored on its entry rather than stopping the loop. When the loop sets IsExtractionDone, a second
 * subscription switches the dialog to its result view and summarises the per-entry errors.
 */
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Diag.Lib;
using ReactiveUI;
using System.IO.Compression;
using DynamicData.Binding;
using Diag.Ui.Lib;

namespace Diag.Ui.Dialogs
{
    public class ShowArchiveExtractVm : ViewModel
    {
        private IClose _view;
        /// <summary>
        /// One-based position of the entry being extracted; the title shows it against _total, the
        /// entry count taken at activation.
        /// </summary>
        private int _index;
        private int _total;
        /// <summary>
        /// Written by the background loop and only copied into File and Size on the main thread.
        /// </summary>
        private string _file;
        private string _size;

        public List<ArchiveExtract> ArchiveExtracts { get; set; }
        public string Dest { get; set; }

        [Reactive]
        public bool IsExtracting { get; set; }
        [Reactive]
        public string Title { get; set; }
        [Reactive]
        public string File { get; set; }
        [Reactive]
        public string Size { get; set; }
        [Reactive]
        public bool IsFileUpdated { get; set; }
        [Reactive]
        public bool IsExtractionDone { get; set; }
        [Reactive]
        public string Errors { get; set; }
        [Reactive]
        public bool IsErrors { get; set; }
        public UserData UserData { get; set; }
        [Reactive]
        public DecryptUi DecryptUi { get; set; }

        public ReactiveCommand<Unit, Unit> OkCmd { get; set; }

        public ShowArchiveExtractVm(IClose view)
        {
            // Starts in the extracting state so the progress panel is visible until the loop
            // finishes.
            IsExtracting = true;
            _view = view;
            // Drops the extract list before closing the view through IClose.
            OkCmd = ReactiveCommand.Create((Unit p) =>
            {
                try
                {
                    if (ArchiveExtracts != null)
                    {
                        ArchiveExtracts.Clear();
                        ArchiveExtracts = null;
                    }
                    _view.Close(true);
                }
                catch (Exception) { }
            });
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            _total = ArchiveExtracts.Count;
            _index = 1;
            UpdateExtractTitle();
            // The handler resets the flag to false so the loop's next assignment of true is a real
            // change and notifies again; a repeated true would not.
            this.WhenPropertyChanged(p => p.IsFileUpdated).ObserveOn(RxApp.MainThreadScheduler).Where(p => p.Value == true).Subscribe(p =>
            {
                IsFileUpdated = false;
                File = _file;
                Size = _size;
                UpdateExtractTitle();
            }).DisposeWith(disposables);
            this.WhenPropertyChanged(p => p.IsExtractionDone).ObserveOn(RxApp.MainThreadScheduler).Where(p => p.Value == true).Subscribe(p =>
            {
                IsExtracting = false;
                // show errors if any
                var extractErrors = ArchiveExtracts.Where(p1 => p1.IsExtractError).ToList();
                var extractErrorCount = extractErrors.Count();
                if (extractErrorCount > 0)
                {
                    // With 5 entries and 2 errors this reads "Extracted 3 of 5 files without
                    // errors."; with 5 errors out of 5 the all-failed message is used.
                    Title = _total - extractErrorCount == 0 ? "Unable to extract any files due to errors" : $"Extracted {_total - extractErrorCount} of {_total} files without errors.";
                    var sb = new System.Text.StringBuilder();

                    foreach (var ae in extractErrors)
                    {
                        sb.AppendLine($"Extracting '{ae.ArchiveFilename}' had the error '{ae.ExtractError}'");
                    }

                    Errors = sb.ToString();
                    IsErrors = true;
                }
                else
                    Title = "Extracted all files.";
            }).DisposeWith(disposables);

            // Runs the loop off the UI thread; progress and completion come back only through the
            // two observed flags.
            Task.Run(Extract);
        }

        private void UpdateExtractTitle()
        {
            Title = $"Extracting {_index} of {_total}";
        }

        private void Extract()
        {
            foreach (var ae in ArchiveExtracts)
            {
                try
                {
                    _file = ae.ArchiveFilename;
                    _size = SdConvert.FormatSize(ae.ArchiveFileSize);
                    IsFileUpdated = true;

                    // Entries that were not collected, or that have no path, get an error message
                    // and are skipped without touching the disk.
                    if (!ae.IsCollected)
                    {
                        ae.ExtractError = "File was not collected";
                    }
                    else if (ae.ArchivePath.IsNullOrEmpty())
                    {
                        ae.ExtractError = "Unable to extract a file with an empty path.  Please submit this issue.";
                    }
                    else
                    {
                        var dest = Dest;

                        if (ae.IsFullArchiveDir)
                        {
                            // The two replacements turn forward-slash separators into backslashes;
                            // a directory name of "C:/logs" becomes "C/logs" and then "C\logs".
                            var dir = ArchiveReader.GetDirectoryName(ae.ArchivePath).Replace(@":/", @"/").Replace(@"/", @"\");

                            dest = ArchiveReader.GetValidatedDestFile(Dest, dir, ae.ArchivePath);

                            if (!Directory.Exists(dest))
                                Directory.CreateDirectory(dest);
                        }
                        // Encrypted entries are read as bytes and decrypted with the user's key.
                        // The result is written to a validated file in dest named after the
                        // entry's file name; other entries go through ArchiveReader.Read.
                        if (ae.IsEncrypted)
                        {
                            DecryptUi = DecryptUtil.SetDecryptStatus(true, DecryptUi, UserData.DecryptionKey);
                            DecryptUi.DecryptionService(UserData);
                            var bytes = UserData.ArchiveReader.ReadAsBytes(ae.ArchivePath, collected: true);
                            var decryptBytes = UserData.DecryptionKey.DecryptAsBytes(bytes);
                            System.IO.File.WriteAllBytes(ArchiveReader.GetValidatedDestFile(dest, Path.GetFileName(ae.ArchivePath), ae.ArchivePath), decryptBytes);
                        }
                        else
                            UserData.ArchiveReader.Read(ae.ArchivePath, dest, collected: false);
                    }
                }
                catch (Exception ex)
                {
                    // Catching per entry lets the loop continue, and the message is later listed
                    // in the error summary.
                    ae.ExtractError = ex.Message;
                }
                // Advances for failed entries too, so the count in the title keeps matching the
                // position in the list.
                _index++;
            }
            // Signals completion; the subscription made in OnActivated builds the final title and
            // error list on the main thread.
            IsExtractionDone = true;
        }
    }
}
