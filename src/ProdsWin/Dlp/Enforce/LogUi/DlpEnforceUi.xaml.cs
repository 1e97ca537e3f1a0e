/*
 * A WPF dialog where the user chooses whether to use the DLP Enforce database, sees its connection
 * string and username, enters a password and can test the connection. The window binds controls to
 * DlpEnforceUiState through the view model, which holds the OK and test commands. OK is enabled
 * when the database is not used, or when the connection is marked valid. A test runs
 * BackGroundTask inside a progress dialog: it puts the typed password into the JDBC settings only
 * for the query, then restores it. The result message reaches the UI through TempStatus and the
 * IsTempStatusUpdated flag, which a main-thread subscription turns into Status.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using Diag.Collect.Dbs;
using Diag.Collect.Ipc.Jdbc;
using Diag.Collect.LogProd;
using Diag.Ui;
using Diag.Ui.Dialogs;
using Diag.Ui.Dialogs.ShowProgress;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Products.Win.Dlp.Enforce.LogUi
{
    // ReSharper disable once UnusedType.Global
    public partial class DlpEnforceUi : ReactiveWindow<DlpEnforceUiVm>, IClose
    {
       // ReSharper disable once UnusedMember.Global
        public DlpEnforceUi()
        {
            InitializeComponent();
            // Making the main window the owner keeps this dialog above it and tied to it.
            Owner = Application.Current.MainWindow;
            Title = Properties.Current.ToolName;

            // The view model's DlpEnforceUiState and JdbcSettingsDotNet are not set here. The
            // caller must assign them before the window activates, because OnActivated
            // dereferences both.
            ViewModel = new DlpEnforceUiVm(this);

            this.WhenActivated(disposables =>
            {
                /* Handle changes in the UI caused by the ViewModel */
                this.Bind(ViewModel,
                    vm => vm.DlpEnforceUiState.IsUseDatabase,
                    v => v.isUseDatabaseCheckBox.IsChecked).DisposeWith(disposables);
                // The connection string and username are display-only one-way bindings, so edits
                // in these text boxes never reach the state.
                this.OneWayBind(ViewModel,
                    vm => vm.DlpEnforceUiState.ConnectionStr,
                    v => v.connectionTextBox.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel,
                    vm => vm.DlpEnforceUiState.Username,
                    v => v.usernameTextBox.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel,
                    vm => vm.DlpEnforceUiState.Status,
                    v => v.statusTextBlock.Text).DisposeWith(disposables);
                // The Oracle checkbox is shown only when IsLocalOracle is true. Its checked value
                // is bound two-way below.
                this.OneWayBind(ViewModel,
                    vm => vm.DlpEnforceUiState.IsLocalOracle,
                    v => v.oracleCheckBox.Visibility,
                    vmToViewConverterOverride: new BooleanToVisibilityTypeConverter()).DisposeWith(disposables);
                this.Bind(ViewModel,
                    vm => vm.DlpEnforceUiState.IsCollectOracle,
                    v => v.oracleCheckBox.IsChecked).DisposeWith(disposables);

                /* Handle user commands that update the ViewModel */
                this.OneWayBind(ViewModel,
                    vm => vm.OkCmd,
                    v => v.okButton.Command)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel,
                    vm => vm.IsOkButtonEnabled,
                    v => v.okButton.IsEnabled).DisposeWith(disposables);
                this.OneWayBind(ViewModel,
                    vm => vm.TestConnectionCmd,
                    v => v.testConnectionButton.Command)
                    .DisposeWith(disposables);
            });
        }

       // ReSharper disable once MemberCanBePrivate.Global
        public void Close(bool? result)
        {
            // ShowDialog returns this value to whoever opened the dialog. The OK command always
            // passes true.
            DialogResult = result;
            Close();
        }

       // ReSharper disable once UnusedMember.Global
       // ReSharper disable once UnusedMember.Local
       // ReSharper disable once UnusedParameter.Local
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Typing a password that differs from the one last accepted clears the validated flag.
            // While IsUseDatabase is set, the view model's subscription then disables OK until a
            // new test succeeds.
            if (ViewModel.DlpEnforceUiState.IsValidConnection &&
                ViewModel.DlpEnforceUiState.Password != passwordBox.Password)
            {
                ViewModel.DlpEnforceUiState.IsValidConnection = false;
            }

            // When a test message is showing, any edit clears it. Raising the flag makes the view
            // model copy the empty TempStatus into Status on the main thread.
            if (ViewModel.TempStatus.IsNullOrEmpty()) return;

            ViewModel.TempStatus = string.Empty;
            ViewModel.IsTempStatusUpdated = true;
        }
    }

    /// <summary>
    /// Holds the dialog's choices and the connection fields. Most properties raise change
    /// notifications through the Reactive attribute, so bindings and WhenPropertyChanged
    /// subscriptions see updates.
    /// </summary>
    public class DlpEnforceUiState : LoggingUiState
    {
        public override bool IsLoggingEnabled => CheckIfLogging();
        public override string LoggingUiAsStr => GetAsString();

        [Reactive] public bool IsValidConnection { get; set; }
        [Reactive] public bool IsUseDatabase { get; set; }
        [Reactive] public string ConnectionStr { get; set; }
        [Reactive] public string Username { get; set; }
        [Reactive] public string Password { get; set; }
        [Reactive] public string Status { get; set; } // Any message from the database connection test
        public bool IsLocalOracle { get; set; }
        [Reactive] public bool IsCollectOracle { get; set; }

        /// <summary>
        /// Builds a new state from the base identity fields and the connection fields named below.
        /// </summary>
        public DlpEnforceUiState Clone()
        {
            return new DlpEnforceUiState
            {
                ComponentTitle = ComponentTitle,
                ComponentShortname = ComponentShortname,
                IsSilentUi = IsSilentUi,

                IsValidConnection = IsValidConnection,
                IsUseDatabase = IsUseDatabase,
                ConnectionStr = ConnectionStr,
                Username = Username,
                Password = Password,
                Status = Status,
            };
        }

        /// <summary>
        /// Starts with IsValidConnection true, so with IsUseDatabase set and an untouched password,
        /// OK is enabled at once. For example, typing one character makes the password differ from
        /// the stored one, IsValidConnection becomes false, and OK is disabled. Returns this so the
        /// call can be chained.
        /// </summary>
        public DlpEnforceUiState InitForUi(string componentTitle, string componentShortname)
        {
            ComponentTitle = componentTitle;
            ComponentShortname = componentShortname;

            IsValidConnection = true;
            IsCollectOracle = true;
            return this;
        }

        private bool CheckIfLogging()
        {
            return IsCollectOracle || IsCollectOracle;
        }

        /// <summary>
        /// Produces only a heading line for DLP Enforce, followed by a blank line.
        /// </summary>
        private string GetAsString()
        {
            var sb = CreateStringBuilder();
            sb.AppendLine(BreakWith($"DLP Enforce"));
            sb.AppendLine();
            return sb.ToString();
        }
    }

    public class DlpEnforceUiVm : ViewModel
    {
        /// <summary>
        /// Kept so the view model can read and write passwordBox.Password directly, because a WPF
        /// PasswordBox password is not a bindable dependency property.
        /// </summary>
        private readonly DlpEnforceUi _dlpEnforceUi;

        /// <summary>
        /// Setting this to true asks the main-thread subscription below to publish TempStatus into
        /// Status and reset the flag.
        /// </summary>
        [Reactive] public bool IsTempStatusUpdated { get; set; }


        [Reactive] public DlpEnforceUiState DlpEnforceUiState { get; set; }
        public JdbcSettingsDotNet JdbcSettingsDotNet { get; set; }

        public ReactiveCommand<Unit, Unit> OkCmd { get; set; }

        [Reactive] public bool IsOkButtonEnabled { get; set; }

        public ReactiveCommand<Unit, Unit> TestConnectionCmd { get; set; }

        /// <summary>
        /// A plain property with no notification, written from the background test and handed to
        /// the UI only through IsTempStatusUpdated.
        /// </summary>
        public string TempStatus { get; set; }

        public DlpEnforceUiVm(DlpEnforceUi dlpEnforceUi)
        {
            _dlpEnforceUi = dlpEnforceUi;
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            SetIsOkButtonEnabled();
            // The box is filled from the stored password. Because the two values are equal, the
            // change handler this triggers does not invalidate the connection.
            _dlpEnforceUi.passwordBox.Password = DlpEnforceUiState.Password;
            if (DlpEnforceUiState.IsUseDatabase &&
                DlpEnforceUiState.IsValidConnection)
            {
                IsOkButtonEnabled = true;
            }
            OkCmd = ReactiveCommand.Create<Unit>(p =>
            {
                if (DlpEnforceUiState.IsValidConnection &&
                    DlpEnforceUiState.IsUseDatabase)
                {
                    LogFile.Current.Write("Set DLP Enforce Database Password");
                    // The typed password reaches the state and the JDBC settings only here, on OK
                    // with a validated connection in use. Otherwise the settings keep their
                    // previous password.
                    DlpEnforceUiState.Password = _dlpEnforceUi.passwordBox.Password;
                    JdbcSettingsDotNet.JdbcSettings.Password = DlpEnforceUiState.Password;
                }
                else
                {
                    LogFile.Current.Write(
                        $"Did not set DLP Enforce Database Password, IsValidConnection: {DlpEnforceUiState.IsValidConnection}, IsUseDatabase: {DlpEnforceUiState.IsUseDatabase}");
                }
                _dlpEnforceUi.Close(true);
            });
            TestConnectionCmd = ReactiveCommand.Create<Unit>(p =>
            {
                // BackGroundTask runs under the progress dialog. The OK state is recomputed only
                // when that dialog returns true.
                var showProgress = new ShowProgress
                {
                    ViewModel =
                    {
                        BackGroundTask = BackGroundTask,
                        Title = "Testing DLP Enforce database password"
                    }
                };
                var showResult = showProgress.ShowDialog();
                if (showResult != true ) return;
                SetIsOkButtonEnabled();
            });

            // Passing true also fires once with the current value. ObserveOn moves the handling to
            // the UI thread, because the background test also sets IsValidConnection.
            this.WhenPropertyChanged(p => p.DlpEnforceUiState.IsUseDatabase, true).ObserveOn(RxApp.MainThreadScheduler).
                Subscribe(p =>
            {
                SetIsOkButtonEnabled();
            });

            this.WhenPropertyChanged(p => p.DlpEnforceUiState.IsValidConnection, true).ObserveOn(RxApp.MainThreadScheduler).
                Subscribe(p =>
            {
                SetIsOkButtonEnabled();
            });

            this.WhenPropertyChanged(p => p.IsTempStatusUpdated, true).ObserveOn(RxApp.MainThreadScheduler).
                Subscribe(p =>
                {
                    if (IsTempStatusUpdated == false) return;
                    IsTempStatusUpdated = false;
                    DlpEnforceUiState.Status = TempStatus;
                });
        }

        /// <summary>
        /// Queries v$version for a banner starting with Oracle. Any returned row marks the
        /// connection valid. Zero rows only set a failure message and leave IsValidConnection
        /// unchanged. An exception marks it invalid. The finally block restores the saved password,
        /// so a test never leaves the trial password in the JDBC settings.
        /// </summary>
        private void BackGroundTask(CancellationToken token)
        {
            var defaultPassword = JdbcSettingsDotNet.JdbcSettings.Password;
            TempStatus = string.Empty;
            try
            {
                DlpEnforceUiState.Password = _dlpEnforceUi.passwordBox.Password;
                JdbcSettingsDotNet.JdbcSettings.Password = DlpEnforceUiState.Password;
                // The token lets the query observe cancellation from the progress dialog.
                var dbJdbc = new DbJdbc(JdbcSettingsDotNet)
                {
                    Token = token
                };
                var table = dbJdbc.ExecuteRows(@"SELECT * FROM v$version WHERE banner LIKE 'Oracle%'");
                if (table.Rows.Count > 0)
                {
                    DlpEnforceUiState.IsValidConnection = true;
                    TempStatus = "The database connection was successful";
                }
                else
                {
                    TempStatus = $"Unable to connect to the database";
                }
            }
            catch (Exception ex)
            {
                DlpEnforceUiState.IsValidConnection = false;
                TempStatus = $"Error connecting to the database{Environment.NewLine}{ex.Message}";
                IsTempStatusUpdated = true;
                LogFile.Current.Write(ex);
            }
            finally
            {
                JdbcSettingsDotNet.JdbcSettings.Password = defaultPassword;
            }
            IsTempStatusUpdated = true;
        }

        /// <summary>
        /// Truth table: database not used gives enabled; used and valid gives enabled; used and not
        /// valid gives disabled.
        /// </summary>
        private void SetIsOkButtonEnabled()
        {
            if (DlpEnforceUiState.IsValidConnection && 
                DlpEnforceUiState.IsUseDatabase)
            {
                IsOkButtonEnabled = true;
            }
            else if (!DlpEnforceUiState.IsUseDatabase)
            {
                IsOkButtonEnabled = true;
            }
            else
            {
                IsOkButtonEnabled = false;
            }
        }
    }
}
