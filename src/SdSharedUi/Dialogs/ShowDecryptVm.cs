/*
 * A view model for the dialog that sets how the open database's decryption key is obtained:
 * disabled, internal source or external (public) source. OnActivated first calls SetViewModel and
 * then builds four commands. Each command changes shared state, either the key in
 * Diag.Properties.Current.UserData or the static DecryptSource.Source, and then calls
 * SetViewModel. SetViewModel rebuilds the radio flags, the Connect availability and the status row
 * in Items from that shared state alone, so every change to the key must be followed by it for the
 * view to match.
 */
using System;
using System.Reactive.Disposables;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Ui.Lib;
using System.Windows;
using Diag.Database;

namespace Diag.Ui.Dialogs
{
    public class ShowDecryptVm : ViewModel
    {
        [Reactive]
        public bool IsConnectEnabled { get; set; }
        [Reactive]
        public bool IsDecryptionServiceVisible { get; set; }
        [Reactive]
        public bool IsDisabledChecked { get; set; }
        [Reactive]
        public bool IsInternalChecked { get; set; }
        [Reactive]
        public bool IsPublicChecked { get; set; }
        public IObservableCollection<UiNameValue> Items { get; } = new ObservableCollectionExtended<UiNameValue>();

        /// <summary>
        /// Evaluated on every read and not marked Reactive, so the view gets no change notification
        /// if the network check's answer changes.
        /// </summary>
        public bool IsInternalAvailable => NetworkAccess.IsOnAlvovioNetwork();
        
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ConnectCmd { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> DisableCmd { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> InternalCmd { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> PublicCmd { get; set; }
        
        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            SetViewModel();
            // The key is cleared before the service call, so the State read afterwards reflects
            // only this attempt.
            ConnectCmd = ReactiveCommand.Create<System.Reactive.Unit>((System.Reactive.Unit p) =>
            {
                // Relies on UserData being set, which holds when Connect is enabled because
                // SetViewModel disables it whenever UserData or its DbConfig is null.
                var decrpytionKey = Diag.Properties.Current.UserData.DecryptionKey;
                decrpytionKey.Clear();
                var decryptUi = new DecryptUi(decrpytionKey);

                Items.Clear();
                Items.Add(new UiNameValue("Trying to connect to Decryption Service", String.Empty));
                decryptUi.DecryptionService(Diag.Properties.Current.UserData);
                // Only the Decrypted state counts as connected; any other state gives the failure
                // message.
                var message = decrpytionKey.State == CryptKey.StateType.Decrypted ? "Connected to Decryption Service" : "Unable to connect to Decryption Service";
                MessageBox.Show(message, "Alvovio Diagnostic Tool", MessageBoxButton.OK);

                // Replaces the interim "Trying to connect" row with the status row for the new key
                // state.
                SetViewModel();
            }).DisposeWith(disposables);

            DisableCmd = ReactiveCommand.Create<System.Reactive.Unit>((System.Reactive.Unit p) =>
            {
                ClearKey(isDisabled:true);
            }).DisposeWith(disposables);

            InternalCmd = ReactiveCommand.Create<System.Reactive.Unit>((System.Reactive.Unit p) =>
            {
                // The source is set before ClearKey so that SetViewModel checks the box for the
                // new source; the key is cleared rather than disabled, so its state leaves
                // Disabled.
                DecryptSource.Source = DecryptSource.SourceType.Internal;
                ClearKey(isDisabled: false);
            }).DisposeWith(disposables);

            PublicCmd = ReactiveCommand.Create<System.Reactive.Unit>((System.Reactive.Unit p) =>
            {
                DecryptSource.Source = DecryptSource.SourceType.External;
                ClearKey(isDisabled: false);
            }).DisposeWith(disposables);
        }

        /// <summary>
        /// At most one radio flag ends up true. For example, a key in NoAttempt state with an
        /// External source gives IsPublicChecked true, Connect enabled and the status "Have not
        /// connected to service". With no database open, no flag is checked and the service area is
        /// hidden.
        /// </summary>
        private void SetViewModel()
        {
            Items.Clear();
            IsPublicChecked = false;
            IsInternalChecked = false;
            IsDisabledChecked = false;

            var userData = Diag.Properties.Current.UserData;
            if (userData?.DbConfig == null)
            {
                Items.Add(new UiNameValue("Database has not been opened", ""));
                IsConnectEnabled = false;
                IsDecryptionServiceVisible = false;
                return;
            }

            if (userData.DecryptionKey.State == CryptKey.StateType.Disabled)
            {
                IsDisabledChecked = true;
            }
            else if (DecryptSource.Source == DecryptSource.SourceType.External)
            {
                IsPublicChecked = true;
            }
            else
            {
                IsInternalChecked = true;
            }
            EnableDecryptionDisplay(userData);
        }

        /// <summary>
        /// Called only after SetViewModel has checked that UserData and its DbConfig are non-null,
        /// and it adds exactly one status row.
        /// </summary>
        private void EnableDecryptionDisplay(UserData userData)
        { 
            IsDecryptionServiceVisible = true;
            if (userData.DecryptionKey.State == CryptKey.StateType.Disabled)
            {
                IsDisabledChecked = true;
                IsConnectEnabled = false; 
                Items.Add(CreateStatus(userData));
                return;
            }
            if (DecryptSource.Source == DecryptSource.SourceType.External)
            {
                IsPublicChecked = true;
            }
            else
            {
                IsInternalChecked = true;
            }
            IsConnectEnabled = true;
            Items.Add(CreateStatus(userData));
        }

        /// <summary>
        /// Any state other than the three named ones falls to the "Unable to connect" text.
        /// </summary>
        private UiNameValue CreateStatus(UserData userData)
        {
            string status = null;
            if (userData.DecryptionKey.State == CryptKey.StateType.Disabled)
            {
                status = "Service is disabled";
            }
            else if (userData.DecryptionKey.State == CryptKey.StateType.NoAttempt)
            {
                status = "Have not connected to service";
            }
            else if (userData.DecryptionKey.State == CryptKey.StateType.Decrypted)
            {
                status = "Key decrypted";
            }
            else
            {
                status = "Unable to connect to service";
            }
            return new UiNameValue("Decryption Status", status);   
        }

        /// <summary>
        /// With no UserData, the key is left alone and the refresh shows "Database has not been
        /// opened".
        /// </summary>
        private void ClearKey(bool isDisabled)
        {
            if (Diag.Properties.Current.UserData == null)
            {
                SetViewModel();
                return;
            }
            Diag.Properties.Current.UserData.DecryptionKey.Clear();
            if (isDisabled)
            {
                // Disable runs after Clear, so the stored state ends as Disabled.
                Diag.Properties.Current.UserData.DecryptionKey.Disable();
            }
            else
            {
                Diag.Properties.Current.UserData.DecryptionKey.Clear();
            }
            SetViewModel();     
        }
    }
}
