/*
 * Runs the wizard's open-file step. On activation the view model shows only Back and a Finish
 * button relabelled Open, and it tries at once to open a report file. Opening checks for a valid
 * file choice, loads the file as an Sdz3 report with the page-list builder, and then shows the
 * main window. The same routine backs SelectFileCmd, which both the view's select button and the
 * Open button use, so the user can retry after cancelling or after a failure.
 */
using System;
using System.Windows;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Disposables;
using Diag.Ui.Pages;
using Diag.Ui.Services.Menu;
using Diag.Ui;
using Diag;

namespace Diag.Collect.Win.Ui.Wizards.Scan.OpenFile 
{
    /// <summary>Interaction logic for OpenFile.xaml</summary>
    public partial class OpenFile : ReactiveUserControl<OpenFileVm>
    {

        /// <summary>initialize the object.</summary>
        public OpenFile()
        {
            this.InitializeComponent();
            this.WhenActivated(disposables =>
            {
                this.Bind(this.ViewModel, vm => vm.File, v => v.fileTextBox.Text).DisposeWith(disposables);
                this.OneWayBind(this.ViewModel, vm => vm.SelectFileCmd, view => view.selectFileButton.Command).DisposeWith(disposables);
            });
        }
    }
    
    
    /// <summary>Interaction logic for OpenFile.xaml</summary>
    public class OpenFileVm : WizardViewModel
    {
        private readonly UserData _userDb;
        public const string StepTitleId = "Open File";
        [Reactive]
        public string File { get; set; }

      
        [Reactive]
        public ReactiveCommand<Unit, Unit> SelectFileCmd { get; set; }

        public OpenFileVm(WizardVm wizardVm, UserData userData) : base(wizardVm)
        {
            _userDb = userData;
        }
        protected override void OnActivated(CompositeDisposable disposables)
        {
            WizardVm.BackButton.IsVisible = true;
            WizardVm.NextButton.IsVisible = false;
            WizardVm.CancelButton.IsVisible = false;
            WizardVm.FinishButton.IsVisible = true;
            WizardVm.FinishButton.Label = "Open";
            // The first attempt runs before the command exists, so the user does not have to click
            // to start it.
            SelectFile();
            // The command is recreated on every activation and disposed with it, so the view's
            // one-way binding picks up the new instance through property change notification; the
            // Finish ("Open") button runs it too.
            SelectFileCmd = ReactiveCommand.Create<Unit>(p =>
            {
                SelectFile();
            }).DisposeWith(disposables);
            WizardVm.FinishButton.Command = SelectFileCmd;
        }

        private void SelectFile()
        {
            try
            {
                string openFile;
                // A false result ends the attempt quietly: nothing is opened, no message is shown,
                // and the wizard stays on this step.
                if (!OpenReportMenu.IsValidOpenFile(out openFile))
                {
                    return;
                }
                OpenReportMenu.OpenSdz3File(openFile, SdFileType.Sdz3File,
                    OpenReportMenu.CreatePagesList,
                    null);
                // This line is reached only when the open call returns without throwing.
                MainWindow.Current.ShowMainWindow();
            }
            catch (Exception ex)
            {
                // Exceptions from the check, the open or the window call are caught here, logged
                // and shown to the user, so they stop at this handler.
                LogFile.Current.Write(ex);
                MessageBox.Show($"Error opening file: {ex.Message}");
            }
        }
    }
}
