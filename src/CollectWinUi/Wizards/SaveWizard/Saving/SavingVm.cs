/*
 * Final save step. On activation it copies the file name and folder from SaveCustomerVm and hides
 * Back and Next. It starts SaveFile on a background task and watches IsSaveDone on the UI thread.
 * SaveFile writes the customer details to the Realm database, either adding a new record or
 * copying onto the first stored one, and then saves the user data to the chosen folder and file
 * name. Any failure becomes a message in _saveError, which is shown once IsSaveDone turns true,
 * and then the main window is shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Diag.Ui;
using Diag.Ui.Dialogs;
using Diag.Collect.Win.Ui.Wizards.SaveWizard.SaveCustomer;
using DynamicData.Binding;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Win.Ui.Wizards.SaveWizard.Saving
{
    public class SavingVm : WizardViewModel
    {
        public const string StepTitleId = "Saving File";

        private readonly SaveCustomerVm _saveCustomerVm;
        private readonly IZipCompress _winZip;
        private string _saveError;
        private Exception _exception;

        [Reactive] private bool IsSaveDone { get; set; }
        [Reactive] public string FileName { get; set; }
        [Reactive] public string Location { get; set; }

        public SavingVm(WizardVm wizardVm, SaveCustomerVm saveCustomerVm, IZipCompress winZip) : base(wizardVm)
        {
            _saveCustomerVm = saveCustomerVm;
            _winZip = winZip;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Cleared on every activation so an error from an earlier run is not shown again.
            _saveError = string.Empty;
            // For example, "case.sdz3.tmp" becomes "case.sdz3".
            FileName = _saveCustomerVm.FileName.Replace("sdz3.tmp", "sdz3");
            Location = _saveCustomerVm.Location;
            WizardVm.BackButton.IsVisible = false;
            WizardVm.NextButton.IsVisible = false;
            WizardVm.CancelButton.IsVisible = true;

            // Runs off the UI thread; the result comes back only through IsSaveDone and
            // _saveError.
            Task.Run(SaveFile);

            // With DynamicData's default of emitting the current value on subscription, a save
            // that finishes before this line runs is still seen.
            this.WhenPropertyChanged(p => p.IsSaveDone)
                .ObserveOn(ReactiveUI.RxApp.MainThreadScheduler)
                .Where(p => p.Value)
                .Subscribe(p =>
                {
                    if (_saveError.IsNullOrEmpty() == false)
                        SdMessageBox.Show(_saveError,
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    MainWindow.Current.ShowMainWindow();
                }).DisposeWith(disposables);
        }

        private void SaveFile()
        {
            try
            {
                using (var realm = (global::Realms.Realm)Diag.Properties.Current.UserData.DbConfig.GetRealm())
                {
                    // A new record is added when none was loaded; otherwise the form's values are
                    // copied onto the first stored record, which is then written back with update
                    // enabled.
                    if (_saveCustomerVm.IsSdCustInfoFromDb == false)
                    {
                        using (var transaction = realm.BeginWrite())
                        {
                            realm.Add(_saveCustomerVm.SdCustInfo);
                            transaction.Commit();
                        }
                    }
                    else
                    {
                        using (var transaction = realm.BeginWrite())
                        {
                            var sdCustInfo = realm.All<Database.Models.DalreLin.SdCustInfo>().ToList();
                            sdCustInfo[0].Copy(_saveCustomerVm.SdCustInfo);
                            realm.Add(sdCustInfo[0], true);
                            transaction.Commit();
                        }
                    }
                }

                // Runs only after the database write succeeds, since an exception there jumps
                // straight to the catch blocks.
                Diag.Properties.Current.UserData.Save(Location, FileName);
            }
            catch (IOException ex)
            {
                // This HResult gets the disk-space message; any other IOException reports its own
                // message.
                _saveError = ex.HResult == unchecked((int)0x80070070)
                    ? $"Error saving the file: Not enough space on the disk."
                    : $"Error saving the file: " + ex.Message;

                LogFile.Current.Write(ex);
            }
            catch (Exception ex)
            {
                _saveError = $"Error saving the file: " + ex.Message;
                LogFile.Current.Write(ex);
            }

            // Reached on success and after either catch, so the UI always leaves this step once
            // the save attempt ends.
            IsSaveDone = true;
        }
    }
}
