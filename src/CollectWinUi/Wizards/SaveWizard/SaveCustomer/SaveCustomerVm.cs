/*
 * Prepares the customer details and destination used when the collected archive is saved. The
 * constructor loads the first stored customer record from the Realm database, or a new one if none
 * exists. It takes the file name from the current archive's file name plus ".sdz3" and picks the
 * folder from the "sd-dest" command line, the desktop or Default.SaveFolder. On activation it
 * cancels the wizard after a scan error, or skips ahead when the command line gave a folder.
 * Otherwise it shows Next and creates the browse and locate commands. SavingVm later reads
 * SdCustInfo, IsSdCustInfoFromDb, FileName and Location from this object.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Collect.Win.Lib;
using Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Ui.Dialogs;
using Diag.Ui.Lib;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Win.Ui.Wizards.SaveWizard.SaveCustomer
{
    public class SaveCustomerVm : WizardViewModel
    {
        private const string DefaultReg = @"";
        
        public const string StepTitleId = "Customer Information";

        private bool _isPresentInDb = false;
        private string _sourceArchiveFile;
        private bool _isSdDestDirPresent;

        /// <summary>
        /// Set only when a stored record was found; SavingVm uses it to choose between updating
        /// that record and adding a new one.
        /// </summary>
        public bool IsSdCustInfoFromDb { get; private set; } = false;
        
        [Reactive] public SdCustInfo SdCustInfo { get; set; }
        
        [Reactive] public string FileName { get; set; }
        [Reactive] public string Location { get; set; }

        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> BrowseCmd { get; set; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> LocateCmd { get; set; }
        
        public SaveCustomerVm(WizardVm wizardVm) : base(wizardVm)
        {
            SdCustInfo = CreateSdCustInfo();
            _sourceArchiveFile = Diag.Properties.Current.UserData.Sdz3File.Filename;
            var name = SdFileLib.RemoveAllExtensions(Path.GetFileName(_sourceArchiveFile));
            FileName = name + ".sdz3";
            // Must run after FileName is set, because GetLocation may replace it with the
            // command-line file name.
            Location = GetLocation();
        }

        private string GetLocation()
        {
            var cmdLineSdDest = Diag.Properties.Current.CmdLine.FindCommand<Diag.CmdLineCommands.CmdLineSdDest>("sd-dest");
            if (cmdLineSdDest != null && cmdLineSdDest.IsPresent)
            {
                // A command-line file name is used as given with ".sdz3" appended.
                if (cmdLineSdDest.Filename.IsNullOrEmpty() == false)
                {
                    FileName = cmdLineSdDest.Filename + ".sdz3";
                }

                // A null or empty Dir falls back to the default.
                if (string.IsNullOrEmpty(cmdLineSdDest.Dir))
                    return GetDefaultLocation();

                // Makes OnActivated advance straight past this step instead of showing it.
                _isSdDestDirPresent = true;
                return cmdLineSdDest.Dir;
            }

            return GetDefaultLocation();
        }

        private string GetDefaultLocation()
        {
            try
            {
                var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // The desktop is preferred; if it does not exist, or the lookup throws,
                // Default.SaveFolder is used with its ending slash removed.
                return Directory.Exists(desktopPath)
                    ? desktopPath
                    : SdFileLib.RemoveEndingSlash(Default.SaveFolder);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return SdFileLib.RemoveEndingSlash(Default.SaveFolder);
            }
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // A scan error is checked first, so it cancels the wizard even when a command-line
            // folder would otherwise skip the step.
            if (Diag.Script.ScanError.IsError)
            {
                WizardVm.CancelButton.Command.Execute(null);
                return;
            }

            if (_isSdDestDirPresent)
            {
                // The step is skipped before the buttons and commands are set up, so BrowseCmd and
                // LocateCmd are not created in this case.
                WizardVm.NextButton.Command.Execute(null);
                return;
            }

            WizardVm.BackButton.IsVisible = false;
            WizardVm.NextButton.IsVisible = true;
            WizardVm.NextButton.IsEnabled = true;

            // The commands are recreated on each activation and disposed with that activation's
            // disposables.
            BrowseCmd = ReactiveUI.ReactiveCommand.Create<System.Reactive.Unit>(p => Browse())
                            .DisposeWith(disposables);
            
            LocateCmd = ReactiveUI.ReactiveCommand.Create<System.Reactive.Unit>(p => Locate())
                            .DisposeWith(disposables);
        }

        private void Browse()
        {
            // The dialog opens at the current Location; a null or empty result, as from a
            // cancelled dialog, leaves Location unchanged.
            var folder = Seltabex.Ui.Lib.SdFolderBrowserDialog.ShowDialog(string.Empty, Location);
            if (folder.IsNullOrEmpty() == false)
                Location = folder;
        }

        private SdCustInfo CreateSdCustInfo()
        {
            // Only the first stored record is used, and the realm is disposed once it has been
            // read.
            using (var realm = (global::Realms.Realm)Diag.Properties.Current.UserData.DbConfig.GetRealm())
            {
                var list = realm.All<Database.Models.DalreLin.SdCustInfo>().ToList();
                if (list.Count == 0) return new SdCustInfo();
                
                IsSdCustInfoFromDb = true;
                return list[0].Clone();
            }
        }
        
        private void Locate()
        {
            // The saved file itself is shown if it already exists in the folder, otherwise the
            // folder; for example, with Location "D:\out" and an existing "D:\out\a.sdz3",
            // Explorer opens on that file.
            if (Directory.Exists(Location))
            {
                var filePath = Path.Combine(Location, FileName);
                if (File.Exists(filePath))
                {
                    if (Locate(filePath))
                        return;
                }

                Locate(Location);
                return;
            }

            // Reached only when Location is not an existing directory.
            System.Windows.MessageBox.Show("Folder does not exist: " + Location);
        }

        private bool Locate(string location)
        {
            try
            {
                // A failure to open Explorer is reported to the user in a message box rather than
                // thrown.
                try
                {
                    Diag.Collect.Win.Api.FileSystem.Lib.ShowInExplorer(location, Database.Models.Win.OsRedirection.None);
                }
                catch
                {
                    System.Windows.MessageBox.Show("Unable to open folder: " + location);
                }

                return true;
            }
            catch
            {
            }

            return false;
        }
    }
}
