/*
 * Generates, loads and saves a key and IV, and encrypts data. Creating an instance with a key and
 * IV either fills them with random values or reads them from a text file of RSA-encrypted lines,
 * whose RSA key sits in a named key container. Save(string) writes that file. The internal Save
 * queues the RSA-encrypted values as config entries and writes them as encryption.json into an
 * .sdz3 file. Encryption goes through one process-wide AES instance built lazily by CreateAes in
 * GetCryptoTransform and dropped whenever a keyed instance is constructed.
 */
using Diag.Archive;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Diag
{
    public sealed class EncryptionKey : DecryptionKey
    {
        public enum InitType
        {
            Create,
            FromCsp
        }

        /// <summary>
        /// Shared by Save(string) and LoadFromCsp, so both use the same RSA key pair.
        /// </summary>
        private const string CspName = "DalreLin.Encryption";
        /// <summary>
        /// volatile, so a thread that sees true also sees the _aes assigned before the flag was set.
        /// </summary>
        private static volatile bool _isAes;
        /// <summary>
        /// Shared by every instance; replaced only through GetCryptoTransform and ReleaseAes under
        /// _lock.
        /// </summary>
        private static Aes _aes;
        private static readonly object _lock = new object();

        /// <summary>
        /// Does not release the shared AES, unlike the other constructors.
        /// </summary>
        public EncryptionKey()
        {
        }

        /// <summary>
        /// Create overwrites the contents of key and iv with fresh random values.
        /// </summary>
        public EncryptionKey(ISecureString key, ISecureString iv)
            : this(InitType.Create, key, iv, null)
        {
        }

        /// <summary>
        /// To create a .csp file that has a public/private key
        /// </summary>
        public EncryptionKey(InitType initType, ISecureString key, ISecureString iv, string path)
        {
            // Dropping the shared AES first makes the next encryption build a new one through
            // CreateAes instead of reusing the previous instance.
            ReleaseAes();
            Key = key;
            IV = iv;
            State = StateType.Opened;
            switch (initType)
            {
                case InitType.Create:
                    Create();
                    break;

                case InitType.FromCsp:
                    LoadFromCsp(path);
                    break;
            }
        }

        public string Encrypt(string value)
        {
            try
            {
                // The Base64 result is longer than the ciphertext, e.g. 16 bytes become 24
                // characters.
                return Convert.ToBase64String(EncryptAsBytes(value));
            }
            catch (Exception ex)
            {
                LogEncryptFailure(nameof(Encrypt), ex);
                throw;
            }
        }

        public string Encrypt(byte[] bytes)
        {
            try
            {
                return Convert.ToBase64String(EncryptAsBytes(bytes));
            }
            catch (Exception ex)
            {
                LogEncryptFailure(nameof(Encrypt), ex);
                throw;
            }
        }

        public byte[] EncryptAsBytes(byte[] data)
        {
            try
            {
                // Each call gets its own encryptor from the static AES instance, whichever
                // EncryptionKey instance is calling.
                ICryptoTransform encryptor = GetCryptoTransform();
                using (MemoryStream memoryStream = new MemoryStream())
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(data, 0, data.Length);
                    // Writes the final block; without it, ToArray would return the ciphertext
                    // without its last block.
                    cryptoStream.FlushFinalBlock();
                    return memoryStream.ToArray();
                }
            }
            catch (Exception ex)
            {
                LogEncryptFailure(nameof(EncryptAsBytes), ex);
                throw;
            }
        }

        public byte[] EncryptAsBytes(string data)
        {
            try
            {
                ICryptoTransform encryptor = GetCryptoTransform();
                using (MemoryStream memoryStream = new MemoryStream())
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    // Disposing the writer also closes cryptoStream, which writes the final block;
                    // MemoryStream.ToArray still works on the closed stream. StreamWriter's
                    // default encoding makes the text UTF-8.
                    using (StreamWriter sw = new StreamWriter(cryptoStream))
                        sw.Write(data);
                    return memoryStream.ToArray();
                }
            }
            catch (Exception ex)
            {
                LogEncryptFailure(nameof(EncryptAsBytes), ex);
                throw;
            }
        }

        /// <summary>
        /// Any logging exception is swallowed, so callers still rethrow the original encryption
        /// error.
        /// </summary>
        private static void LogEncryptFailure(string operation, Exception e)
        {
            try
            {
                LogFile.Current.Write(e, nameof(EncryptionKey) + "." + operation);
            }
            catch
            {
                // Avoid re-entry if logging fails during Encrypt diagnostics.
            }
        }

        private void LoadFromCsp(string path)
        {
            // Expects the file written by Save(string): the key on the first line and the IV on
            // the second, each as Base64 RSA ciphertext. A missing line reads as null, and
            // Convert.FromBase64String then throws.
            string filename = CreateCspFilename(path);
            string key = null;
            string iv = null;
            using (StreamReader sr = new StreamReader(filename, Encoding.ASCII))
            {
                key = sr.ReadLine();
                iv = sr.ReadLine();
            }

            CspParameters csp = new CspParameters() { KeyContainerName = CspName };
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(csp);
            // Keeps the key pair in the named container after rsa is disposed, so later saves and
            // loads use the same pair.
            rsa.PersistKeyInCsp = true;
            using (rsa)
            {
                // The ASCII text decrypted from each line replaces the contents of Key and IV.
                Key.SetFrom(Decrypt(rsa, key));
                IV.SetFrom(Decrypt(rsa, iv));
            }
            State = StateType.Opened;
        }

        /// <summary>
        /// Queues the serial number and the RSA-encrypted Key and IV as the config values
        /// Encrypt.SerialNumber, Encrypt.Key and Encrypt.IV. It then writes the same three values
        /// as encryption.json into sdz3File.
        /// </summary>
        internal void Save(IDbConfig dbConfig, Sdz3File sdz3File)
        {
            ObjectName objectName = new ObjectName();
            var productShortName = ProductName.ProductShortName.Shared;

            string serialNumber = "e4548cd90f62e7bf41e9d648b72f3644";
            string pubKey =
                    "<RSAKeyValue><Modulus>0CVu6/xKWj1J8Hg2SgvL9eYSeQAezAok57/MrHA7MZfb4W3vVBGDGlcj51dvXDgiZtRNWKbnm+xIL+K9Undd1iB+yM0JFai019w3JS0MOkzzAS411gGEuh4NPuefbih55rfHKPj4CvAQnfFKKMJKdRs1t3avX53xddRKA3J7aBWTvvqyza9N0cslZ3m7J8qN7kkosLgtfAqgIvnyrq1DNcCt+Q4hJnzYSgHKs0o8EOY0NbfYp6xBlp095crNXJuypUdbCheVLafHXQRVoMAmiCjovmlfet9830QqwqsuSvl/geQAo0fao6atSLvhOlJF4qe4o8XRkwwXjsIc/Sku/Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

            // Ensure the correct serial number is stored for the .exe
            dbConfig.Enqueue(SdVarCache.Create(productShortName, nameof(Encrypt) + "." + nameof(EncryptionFile.SerialNumber), serialNumber, objectName, String.Empty));

            // Store the pub key for the .exe
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            // Only a modulus and exponent are loaded, so this rsa can encrypt but cannot decrypt.
            rsa.FromXmlString(pubKey);

            EncryptionFile encryptionFile = new EncryptionFile()
            {
                SerialNumber = serialNumber,
                Key = Encrypt(rsa, Key),
                IV = Encrypt(rsa, IV)
            };
            dbConfig.Enqueue(SdVarCache.Create(productShortName, nameof(Encrypt) + "." + nameof(EncryptionFile.SerialNumber), serialNumber, objectName, String.Empty));
            dbConfig.Enqueue(SdVarCache.Create(productShortName, nameof(Encrypt) + "." + nameof(EncryptionFile.Key), encryptionFile.Key, objectName, String.Empty));
            dbConfig.Enqueue(SdVarCache.Create(productShortName, nameof(Encrypt) + "." + nameof(EncryptionFile.IV), encryptionFile.IV, objectName, String.Empty));

            // Save in the sdc3 file, for DalreLin.Lu.
            string json = encryptionFile.ToJsonString();
            // sdz3File is opened in write mode for this one entry and closed again; the entry is
            // written with a null queue.
            sdz3File.Open(Sdz3File.ModeType.Write);
            sdz3File.Write(new ArchiveText(EncryptionFile.Filename, json), null);
            sdz3File.Close();
        }

        /// <summary>
        /// Writes the key file only once; an existing file is kept as it is, even if it holds a
        /// different key.
        /// </summary>
        public void Save(string path)
        {
            string filename = CreateCspFilename(path);
            if (File.Exists(filename))
                return;

            string key;
            string iv;
            CspParameters csp = new CspParameters();
            csp.KeyContainerName = CspName;
            // Opening the named container uses the key pair stored there and creates one if none
            // exists.
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(csp))
            {
                // With PKCS#1 v1.5 padding, plaintext is limited to the modulus size minus 11
                // bytes, e.g. 117 bytes for a 1024-bit key, so a 44-character key from Create
                // fits.
                key = Encrypt(rsa, Key.GetStringInsecure());
                iv = Encrypt(rsa, IV.GetStringInsecure());
            }

            using (StreamWriter sw = new StreamWriter(filename, false, Encoding.ASCII))
            {
                sw.WriteLine(key);
                sw.WriteLine(iv);
            }
        }

        private string CreateCspFilename(string path)
        {
            // e.g. path C:\data gives C:\data\DalreLin.Encryption.txt.
            return Path.Combine(path, "DalreLin.Encryption.txt");
        }

        private string Encrypt(RSACryptoServiceProvider rsa, string value)
        {
            return Convert.ToBase64String(rsa.Encrypt(Encoding.ASCII.GetBytes(value), false));
        }

        /// <summary>
        /// false selects PKCS#1 v1.5 padding, the same as the Encrypt helpers, so their output
        /// decrypts here.
        /// </summary>
        private string Decrypt(RSACryptoServiceProvider rsa, string value)
        {
            return Encoding.ASCII.GetString(rsa.Decrypt(Convert.FromBase64String(value), false));
        }

        /// <summary>
        /// Returns the Base64 of the RSA ciphertext of value's ASCII text; the raw ciphertext
        /// buffer goes to Clear once it has been encoded.
        /// </summary>
        private string Encrypt(RSACryptoServiceProvider csp, ISecureString value)
        {
            byte[] encryptedBytes = csp.Encrypt(Encoding.ASCII.GetBytes(value.GetStringInsecure()), false);
            string base64 = Convert.ToBase64String(encryptedBytes);
            Clear(encryptedBytes);
            return base64;
        }

        private void Create()
        {
            // Key gets 32 random bytes and IV gets 16, stored as Base64 text: 32 bytes become 44
            // characters and 16 bytes become 24.
            CreateAndSetPassword(32, Key);
            CreateAndSetPassword(16, IV);
        }

        private void CreateAndSetPassword(int byteLength, ISecureString secureString)
        {
            RNGCryptoServiceProvider rngCryptoServiceProvider = new RNGCryptoServiceProvider();
            byte[] bytes = new byte[byteLength];
            rngCryptoServiceProvider.GetBytes(bytes);

            // The secure string holds the Base64 characters, not the raw random bytes.
            secureString.SetFrom(Convert.ToBase64String(bytes).ToArray());
            Clear(bytes);
        }

        /// <summary>
        /// Returns a new ICryptoTransform (Encryptor) from the process-wide AES instance on each call (lazy, thread-safe).
        /// </summary>
        private ICryptoTransform GetCryptoTransform()
        {
            // Only one thread builds the AES instance; each call gets its own transform, created
            // under the lock.
            lock (_lock)
            {
                if (_isAes)
                    return _aes.CreateEncryptor(_aes.Key, _aes.IV);
                _aes = CreateAes();
                // The flag is set only after _aes is assigned, so the check never sees a
                // half-built instance.
                _isAes = true;
                return _aes.CreateEncryptor(_aes.Key, _aes.IV);
            }
        }

        /// <summary>
        /// Releases the process-wide cryptographic state created by GetCryptoTransform (the AES instance).
        /// </summary>
        private void ReleaseAes()
        {
            // Unlocked fast path; the flag is checked again inside the lock because another thread
            // may have released the instance in between.
            if (!_isAes)
                return;
            lock (_lock)
            {
                if (!_isAes)
                    return;
                // Clear disposes the old instance before the reference and flag are reset, so the
                // next GetCryptoTransform builds a new one.
                _aes?.Clear();
                _aes = null;
                _isAes = false;
            }
        }
    }
}
