/*
 * Reactive view model that shows a decryption key's state as a message and a brush, and can obtain
 * a key and IV from a DecryptSource to validate a user's key. _state mirrors the key's state.
 * SetState(state) refreshes the bound State and StateBrush only when the state changes.
 * DecryptUtil creates an instance only when displayed data is encrypted.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Diag.Database;
using Diag.Lib;
using Diag.Ui.Dialogs;
using Seltabex.Ui.Lib;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Lib
{
    public class DecryptUi : ReactiveObject
    {
        [Reactive]
        public bool IsDisplayedDataEncrypted { get; set; }

        [Reactive]
        public string State { get; set; }
        
        [Reactive]
        public Brush StateBrush { get; set; }

        private CryptKey.StateType _state;

        /// <summary>
        /// _state starts at the enum's default value; SetState() fills the text and brush so
        /// bindings have content at once.
        /// </summary>
        public DecryptUi()
        {
            SetState();
        }
        public DecryptUi(DecryptionKey decryptionKey)
        {
            SetState();
            // SetState() runs first because SetState(state) returns early when the key's state
            // equals the default _state, which would leave State unset.
            SetState(decryptionKey.State);
        }
        public void SetState(CryptKey.StateType state)
        {
            if (state == _state)
                return;
            _state = state;
            SetState();
        }
        internal void DecryptionService(UserData userData)
        {
            // Syncs with the key before deciding whether to fetch.
            if (userData.DecryptionKey.State != _state)
            {
                SetState(userData.DecryptionKey.State);
            }

            // Only State0 triggers a fetch; any other state returns here.
            if (_state != CryptKey.StateType.State0)
                return;


            DecryptionService(userData, DecryptSource.Create());
        }
        internal void DecryptionService(UserData userData, DecryptSource decryptSource)
        {
            DecryptionKeyIv decrytionKeyIv = null;
            try
            {
                string urlParameters = userData.DecryptionKey.GetUrlParameters(userData.DbConfig);

                decrytionKeyIv = decryptSource.GetDecryption(urlParameters);
                // A null result leaves the key and the displayed state unchanged.
                if (decrytionKeyIv == null)
                    return;

                // The state is read again after Valid so the display reflects the validation
                // outcome.
                userData.DecryptionKey.Valid(new SdSecureString(decrytionKeyIv.Key), new SdSecureString(decrytionKeyIv.IV));

                SetState(userData.DecryptionKey.State);
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                MessageBox.Show("Error decrypting the keys: " + e.Message);
            }
            finally
            {
                // Runs whether validation succeeded or threw, clearing the returned key and IV.
                decrytionKeyIv?.Clear();
                decrytionKeyIv = null;
            }
        }
        private void SetState()
        {
            State = GetStateStr();
            StateBrush = GetStateTextBrush();
        }


        private string GetStateStr()
        {
            switch (_state)
            {
                case CryptKey.StateType.State1:
                    return "Unable to access the Decryption Service.  See the menu option: Help -> Decryption Service..";
                case CryptKey.StateType.State3:
                    return "This information was decrypted by the Decryption Service";
                case CryptKey.StateType.State2:
                    return "The Decryption Service was disabled from Help -> Decryption Service.";
                default:
                    // Covers State0 and any other unlisted value.
                    return "This information has not been decrypted";
            }
        }

        private Brush GetStateTextBrush()
        {
            switch (_state)
            {
                case CryptKey.StateType.State1:
                    return Brushes.DarkRed;
                case CryptKey.StateType.State3:
                    return Brushes.DarkGreen;
                case CryptKey.StateType.State2:
                    return Brushes.DarkOrange;
                default:
                    return Brushes.Black;
            }

        }
    }

    public static class DecryptUtil
    {
        public static DecryptUi SetDecryptStatus(bool isEncrypted, DecryptUi decryptUi, DecryptionKey decryptionKey)
        {
            // Not encrypted with no existing UI returns null. Encrypted with none creates one from
            // the key. An existing UI is kept and its flag updated, even when the data is no
            // longer encrypted.
            if (!isEncrypted && decryptUi == null)
                return null;
            if (isEncrypted && decryptUi == null)
                decryptUi = new DecryptUi(decryptionKey);

            if(decryptUi != null)
                decryptUi.IsDisplayedDataEncrypted = isEncrypted;
            
            return decryptUi;
        }
    }
}
