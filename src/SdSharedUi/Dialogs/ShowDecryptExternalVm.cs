/*
 * Holds the state of the external decryption window: the status text and whether it shows, the
 * page address to open, and the key and IV that the window reads, which TryGetDecryption exposes
 * only when both are present.
 */
using System.Reactive.Disposables;
using Diag.Lib;
using Diag.Ui.Lib;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Dialogs
{
    public class ShowDecryptExternalVm : ViewModel
    {
        [Reactive]
        public string Status { get; set; }

        [Reactive]
        public bool IsStatusDisplayed { get; set; }

        [Reactive]
        public string Url { get; set; }

        /// <summary>
        /// The key and IV returned by the decryption service.
        /// </summary>
        internal DecryptionKeyIv Decryption { get; set; }

        public bool TryGetDecryption(out string key, out string iv)
        {
            var d = Decryption;
            // Returns false with both outs null when no reply was parsed or either value is empty,
            // so a half-filled reply is never handed out.
            if (d == null || string.IsNullOrEmpty(d.Key) || string.IsNullOrEmpty(d.IV))
            {
                key = null;
                iv = null;
                return false;
            }
            key = d.Key;
            iv = d.IV;
            return true;
        }

        public ShowDecryptExternalVm()
        {
            LogFile.Current.Write("ShowDecryptExternalVm");
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            LogFile.Current.Write("OnActivated");
        }
    }
}
