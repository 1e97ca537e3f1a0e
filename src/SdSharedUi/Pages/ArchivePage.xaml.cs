/*
 * Backs the archive page with one view model that is shared between two tabs and that lazily reads
 * the zip entries of the loaded support file. When the view is activated, it binds the view
 * model's ViewModel property, which returns the view model itself, into the ArchivePageVm property
 * of treeTab and of columnTab. LoadZipArchiveEntries fills ZipArchiveEntries from
 * UserData.Sdz3File on the first successful call and does nothing on later calls.
 */
using System.Collections.Generic;
using System.IO.Compression;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
    public partial class ArchivePage : ReactiveUserControl<ArchivePageVm>
    {
        public ArchivePage()
        {
            InitializeComponent();

            // The bindings are added to the activation's disposables, so they are released when
            // the view deactivates and built again on the next activation.
            this.WhenActivated(disposables =>
            {
                // Because ViewModel returns this, both tabs receive the same instance and so read
                // the same ZipArchiveEntries list.
                this.Bind(ViewModel,
                    vm => vm.ViewModel,
                    v => v.treeTab.ArchivePageVm)
                    .DisposeWith(disposables);

                this.Bind(ViewModel,
                        vm => vm.ViewModel,
                        v => v.columnTab.ArchivePageVm)
                    .DisposeWith(disposables);

            });
        }
    }

    public class ArchivePageVm : PageViewModel
    {
        /// <summary>
        /// Set only after the entries have been appended, so a call that fails before that point
        /// leaves it false and the next call tries again.
        /// </summary>
        private bool _isZipArchiveEntriesValid;
        public override SdFileType ForSdFileType => SdFileType.SupportData;
        /// <summary>
        /// Exposes the instance as a property so it can be passed to the tabs through a binding.
        /// </summary>
        public ArchivePageVm ViewModel => this;

        [Reactive]
        public bool IsProductTabVisible { get; set; }

        public Archive.TreeTab.ArchiveTreeItems ArchiveTreeItems { get; set; }
            = new Archive.TreeTab.ArchiveTreeItems();

        private object _lock = new object();
        public List<ZipArchiveEntry> ZipArchiveEntries { get; set; } 
            = new List<ZipArchiveEntry>();

        public ArchivePageVm(UserData userData)
            : base(userData)
        {
            Id = "Archive";
            Title = "Archive";
            // HasFlag is true whenever the ProductData bit is set, even when other file-type flags
            // are combined with it.
            IsProductTabVisible = userData.SdFileType.HasFlag(SdFileType.ProductData);
        }

        public void LoadZipArchiveEntries()
        {
            // This check runs without the lock so that calls after the first load return quickly.
            if (_isZipArchiveEntriesValid ) return;

            lock(_lock)
            {
                // A second check under the lock, because another thread may have finished loading
                // while this one waited; without it the entries would be appended twice.
                if (_isZipArchiveEntriesValid) return;
                var zipEntries = UserData.Sdz3File.GetZipArchiveEntries();
                ZipArchiveEntries.AddRange(zipEntries);
                _isZipArchiveEntriesValid = true;
            }
        }
        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables) { }
    }
}
