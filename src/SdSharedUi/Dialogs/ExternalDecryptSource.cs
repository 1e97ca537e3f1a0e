/*
 * Obtains the decryption key and IV from the external service, either through the sandbox broker
 * or by opening ShowDecryptExternal on the service's decrypt page and taking the DecryptionKeyIv
 * that the dialog read. A failure, a rejected dialog or an incomplete broker answer yields null,
 * which the caller must treat as no key.
 */
using System;
using Diag.Lib;
using Diag.Sandbox;
using Diag.Ui.Lib;
using Seltabex.Ui.Lib;

namespace Diag.Ui.Dialogs
{
    /// <summary>
    /// A decrypt source which provides the decrypt key from the decryption external server.
    /// </summary>
    /// <seealso cref="DecryptSource" />
    internal class ExternalDecryptSource : DecryptSource
    {
        private const string KeyDecryptServer = @"https://keyservice.example/decryption";

        internal override string Url => KeyDecryptServer;

        internal override SourceType UrlType => SourceType.External;

        internal override DecryptionKeyIv GetDecryption(string urlParameters)
        {
            // Under the sandbox the request goes through the broker and only the key comes back.
            if (SandboxServices.IsSandboxed)
            {
                SandboxServices.AllowOuterForeground();
                var owner = SandboxDialogOwner.MainWindowHandle();
                var r = SandboxDialogOwner.InvokeWithMessagePump(
                    () => SandboxServices.DecryptExternal(urlParameters, owner));
                // Both key and IV must be non-empty; a reply with only one of them is treated the
                // same as no reply.
                if (r == null || !r.Ok || string.IsNullOrEmpty(r.Key) || string.IsNullOrEmpty(r.Iv))
                {
                    LogFile.Current.Write("Brokered external decryption returned no usable key.");
                    return null;
                }
                return new DecryptionKeyIv { Key = r.Key, IV = r.Iv };
            }
            try
            {
                LogFile.Current.Write($"GetDecryption Create ShowDecryptExternal");
                // The address ends in the decrypt endpoint path followed by the query, and
                // ShowDecryptExternal reads the page only after a navigation that ends on exactly
                // that path.
                var showDecrypt = new ShowDecryptExternal
                {
                    ViewModel =
                    {
                        Url = $@"https://keyservice.example/decryption/api/decrypt/{urlParameters}"
                    }
                };
                LogFile.Current.Write($"GetDecryption ShowDecryptExternal created with url: {showDecrypt.ViewModel?.Url}");
                // ShowDialog returns true only when the dialog parsed a reply and set
                // DialogResult; any other close gives false or null, and null is returned.
                var result = showDecrypt.ShowDialog();
                return result == true ? showDecrypt.ViewModel?.Decryption : null;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                return null;
            }
        }
    }
}
