// Missing piece: decrypts the values EncryptionKey encrypted (AES with the stored key and IV).
using System.Security.Cryptography;
using System.Text;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Database
{
    /// <summary>
    /// Until a key is given (Valid) the values are returned as they are, still encrypted.
    /// </summary>
    public class DecryptionKey : CryptKey
    {
        /// <summary>
        /// Takes the key and IV returned by the decryption service.
        /// </summary>
        public void Valid(ISecureString key, ISecureString iv)
        {
            Key?.Dispose();
            IV?.Dispose();
            Key = key;
            IV = iv;
            try
            {
                using (CreateAes())
                {
                }
                State = StateType.Decrypted;
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e, nameof(DecryptionKey) + "." + nameof(Valid));
                State = StateType.Unavailable;
            }
        }

        public void Clear()
        {
            Key?.Dispose();
            IV?.Dispose();
            Key = null;
            IV = null;
            State = StateType.NoAttempt;
        }

        public void Disable()
        {
            Clear();
            State = StateType.Disabled;
        }

        /// <summary>
        /// Base64 cipher text in, plain text out.
        /// </summary>
        public string Decrypt(string value)
        {
            if (string.IsNullOrEmpty(value) || !HasKey)
                return value;

            using (Aes aes = CreateAes())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
            using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(value)))
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            using (StreamReader sr = new StreamReader(cryptoStream))
            {
                return sr.ReadToEnd();
            }
        }

        public byte[] DecryptAsBytes(byte[] data)
        {
            if (data == null || !HasKey)
                return data;

            using (Aes aes = CreateAes())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
            using (MemoryStream memoryStream = new MemoryStream(data))
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            using (MemoryStream output = new MemoryStream())
            {
                cryptoStream.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>
        /// The serial number and the RSA-encrypted key and IV that EncryptionKey stored in the
        /// database, as the query the decryption service takes; the path stays ".../api/decrypt/", the
        /// one ShowDecryptExternal reads the key from.
        /// </summary>
        public string GetUrlParameters(IDbFile dbConfig)
        {
            using (var dbReader = dbConfig.GetDbReader())
            {
                var productShortName = ProductName.ProductShortName.Shared;
                string serialNumber = SdVar.Get<string>(dbReader, productShortName, "Encrypt." + nameof(EncryptionFile.SerialNumber));
                string key = SdVar.Get<string>(dbReader, productShortName, "Encrypt." + nameof(EncryptionFile.Key));
                string iv = SdVar.Get<string>(dbReader, productShortName, "Encrypt." + nameof(EncryptionFile.IV));
                return "?serial=" + Uri.EscapeDataString(serialNumber ?? string.Empty)
                       + "&key=" + Uri.EscapeDataString(key ?? string.Empty)
                       + "&iv=" + Uri.EscapeDataString(iv ?? string.Empty);
            }
        }
    }
}
