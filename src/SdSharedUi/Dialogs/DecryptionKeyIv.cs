/*
 * Carries the key and IV strings read from the decryption service's JSON and passes them to a
 * DecryptionKey.
 */
using System;
using System.Text.Json.Serialization;
using Diag.Lib;
using Diag.Ui.Lib;
using Diag.Database;
using Seltabex.Ui.Lib;

namespace Diag.Ui.Dialogs
{
    internal class DecryptionKeyIv : IDisposable
    {
        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonPropertyName("iv")]
        public string IV { get; set; }

        public void Clear()
        {
            Key = null;
            IV = null;
        }

        public void Set(DecryptionKey decryptionKey)
        {
            // Valid disposes the key's previous secure strings, keeps these new ones and checks
            // them by building an Aes.
            decryptionKey.Valid(new SdSecureString(Key), new SdSecureString(IV));
        }

        public void Dispose()
        {
            Key = null;
            IV = null;
        }
    }
}
