/*
 * Backs the DLP Agent logging dialog. It exposes the state for binding, commands for OK, Disable,
 * Standard and password testing, and a status icon and text for the tools password. A test runs on
 * a progress dialog's background worker: the worker copies the helper tool into the agent's
 * Program Files directory if it is absent, runs it with the password and a query script, and
 * stores the result in two fields. A subscription set up in OnActivated then moves that result
 * onto the state and refreshes the status on the UI thread. OK asks for confirmation when log file
 * settings are on without a valid password.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DynamicData.Binding;
using Ookii.Dialogs.Wpf;
using Diag.CmdLineCommands;
using Diag.Lib;
using Diag.Ui.Dialogs;
using Diag.Ui.Images;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Products.Win.Dlp.Agent.LogUi
{
    public class DlpAgentUiVm : Diag.Ui.ViewModel
    {
        /// <summary>
        /// Set from the worker thread; being reactive, its change notification is what the
        /// OnActivated subscription waits for.
        /// </summary>
        [Reactive]
        private bool IsBackgroundPasswordDone { get; set; } = false;
        private bool IsBackgroundPasswordValid;
        
        /// <summary>
        /// The level names offered in the dialog; SetDefault's "Finest" is one of them.
        /// </summary>
        public List<string> Levels { get; } = new()
        {
            "Severe",
            "Warning",
            "Info",
            "Fine",
            "Finer",
            "Finest",
            "Admin"
        };

        /// <summary>
        /// With no state yet, the title ends after "for " because the null-conditional yields null.
        /// </summary>
        public string ProductTitle => "Logging Options for " + DlpAgentUiState?.ComponentTitle;

        /// <summary>
        /// Must be set before a password test runs, since ToolPasswordTesting and CopyDlpFile read
        /// it with the null-forgiving operator.
        /// </summary>
        public UserData? UserData { get; set; }
        
        [Reactive] 
        public DlpAgentUiState? DlpAgentUiState { get; set; }
        
        [Reactive] 
        public ImageSource? StatusImageSource { get; set; }
        
        [Reactive] 
        public string? StatusText { get; set; }
        
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>? OkCmd { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>? DisableCmd { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>? StandardCmd { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>? TestingPasswordCmd { get; set; }
        public Interaction<string, bool> ConfirmExitInteraction { get; }

        private ProgressDialog _connectionDialog = new()
        {
            WindowTitle = Properties.Current.ToolName,
            Text = "Testing DLP Agent tool password",
            Description = "Testing...",
            ShowTimeRemaining = false,
            ShowCancelButton = true,

        };

        private IClose _view;
        
        public DlpAgentUiVm(IClose view)
        {
            _view = view;
            // The worker handler is attached once, here, so each ShowDialog call reuses the same
            // handler.
            _connectionDialog.DoWork += ToolPasswordTesting;
            ConfirmExitInteraction = new Interaction<string, bool>();
        }

        
        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Let's see what's set already
            SetPasswordStatus();
            
            // Set up a trigger so if IsBackgroundPasswordDone becomes true, we can do
            // the result part.
            this.WhenPropertyChanged(p => p.IsBackgroundPasswordDone)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p =>
                {
                    // The subscription also fires when the flag is reset to false just below; this
                    // guard ignores that notification.
                    if (!IsBackgroundPasswordDone)
                    {
                        return;
                    }

                    // Resetting the flag first means the next test's true is a real change and
                    // raises a new notification; left at true, a second test would go unnoticed.
                    IsBackgroundPasswordDone = false;
                    DlpAgentUiState!.IsToolsPasswordValid = IsBackgroundPasswordValid;
                    SetPasswordStatus(true);

                })
                .DisposeWith(disposables);
            
            OkCmd = ReactiveCommand.CreateFromTask(async () =>
            {
                // If we are changing log file settings, we need the Tools Password. If
                // the tool password was not provided either at start or by this window, and the user
                // tries to close, let's give them a chance to go back.
                if (DlpAgentUiState!.IsLogFileSettings && !DlpAgentUiState.IsToolsPasswordValid)
                {
                    var retVal = await ConfirmExitInteraction.Handle(
                            "The Tools Password is required for log file settings but has not been validated or is incorrect. " +
                            "Are you sure you want to exit this window?");
                    
                    if(!retVal)
                    {
                        return;
                    }
                }
                
                // Closing with true is what makes ShowDlpAgentUi.Show return true.
                _view.Close(true);
            });
            
            // Disable and Standard only change the state; the dialog stays open.
            DisableCmd = ReactiveCommand.Create<System.Reactive.Unit>(p =>
            {
                DlpAgentUiState!.SetDisabled();
            });
            
            StandardCmd = ReactiveCommand.Create<System.Reactive.Unit>(p =>
            {
                DlpAgentUiState!.SetDefault();
            });
            
            TestingPasswordCmd = ReactiveCommand.Create<System.Reactive.Unit>(p =>
            {
                _connectionDialog.ShowDialog(Application.Current.MainWindow);
            });
        }

        /// <summary>
        /// Any edit invalidates the previous test and drops its output, so stale results never stay
        /// attached to a new password.
        /// </summary>
        public void PasswordChanged(PasswordBox passwordBox)
        {
            DlpAgentUiState!.ToolsPassword = passwordBox.Password;
            DlpAgentUiState.IsToolsPasswordValid = false;
            DlpAgentUiState.Output = null;
            SetPasswordStatus();
        }

        private void SetPasswordStatus(bool testCompleted = false)
        {
            // A valid password shows the OK image and "Valid Tools Password". Otherwise the image
            // is Unknown, and the text is "Incorrect Password. Retry." right after a test or
            // "Enter Tools Password" before one.
            var statusImage = DlpAgentUiState!.IsToolsPasswordValid ? "Ok48.png" :
                "Unknown48.png";
            StatusImageSource = WinUiImage.CreateImageSource(statusImage);

            if (DlpAgentUiState.IsToolsPasswordValid)
            {
                StatusText = "Valid Tools Password";
                return;
            }

            if (testCompleted)
            {
                StatusText = "Incorrect Password. Retry.";
                return;
            }
            
            StatusText = "Enter Tools Password";
        }

        private void ToolPasswordTesting(object sender, DoWorkEventArgs e)
        {

            // The background worker cannot return data directly, so the result
            // is kept in IsBackgroundPasswordValid and handled back on the UI thread.
            try
            {
                // Reset first so that an exception anywhere below leaves the result invalid.
                IsBackgroundPasswordValid = false;
                var programFiles = UserData!.SdMaps.Find("DlpAgent.Dir.ProgramFiles");
                var toolPath = CopyDlpFile(programFiles);
                var getValuesFile = Path.Combine(UserData.ExecutionDir, "GetValues.sql");
                var toolArgs = "-db=cg.ead -p=" + DlpAgentUiState!.ToolsPassword;
                var workdir = Path.GetDirectoryName(toolPath) ?? "";
                var cmdLineSdExe = CmdLineSdExe.GetFromCmdLine(Properties.Current.CmdLine);
                var processInput = ProcessInput.CreateCollectProcess(toolPath, toolArgs, cmdLineSdExe);
                processInput.WorkingDirectory = workdir;
                processInput.InputFile = getValuesFile;
                
                using var exe = new Diag.Collect.Win.Api.Execute(processInput);
                var processOutput = exe.Run();
                // On success, standard output is split into non-empty lines and kept on the state;
                // on failure only the standard output is logged.
                if (processOutput.ExitCode == 0)
                {
                    DlpAgentUiState!.Output = processOutput.StandardOutput.ToString()
                        .SplitOnNewLine(System.StringSplitOptions.RemoveEmptyEntries);
                    IsBackgroundPasswordValid = true;
                }
                else
                {
                    LogFile.Current.Write(processOutput.StandardOutput.ToString());
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
            // Set after the try/catch so the UI is signalled even when the test throws.
            IsBackgroundPasswordDone = true;
        }

        /// <summary>
        /// Copies the tool only when the target is absent, so an existing file is never
        /// overwritten. An exception from File.Copy, such as a missing source, goes to the caller,
        /// which logs it. Returns the target path whether or not it copied.
        /// </summary>
        public string CopyDlpFile(string edpaDir)
        {
            var sourceDlpLocation = Path.Combine(UserData!.ExecutionDir, "evsalor_sqlite3x64_15_7.exe");
            var dlpLocation = Path.Combine(edpaDir, "evsalor_sqlite3x64_15_7.exe");
            
            if (!File.Exists(dlpLocation))
            {
                File.Copy(sourceDlpLocation, dlpLocation);
            }

            return dlpLocation;
        }
    }
}
