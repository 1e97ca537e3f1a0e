// Missing piece: the key state and AES material shared by DecryptionKey and EncryptionKey.
using System.Security.Cryptography;
using Diag.Lib;

namespace Diag.Database
{
    /// <summary>
    /// Key and IV (Base64 text in secure strings) and the state of the key. The numbered states are
    /// the same values under the names the status display uses.
    /// </summary>
    public abstract class CryptKey
    {
        public enum StateType
        {
            NoAttempt = 0,
            State0 = NoAttempt,
            Unavailable = 1,
            State1 = Unavailable,
            Disabled = 2,
            Disable = Disabled,
            State2 = Disabled,
            Decrypted = 3,
            State3 = Decrypted,
            Opened = 4,
        }

        public StateType State { get; set; } = StateType.NoAttempt;

        public ISecureString Key { get; protected set; }

        public ISecureString IV { get; protected set; }

        protected bool HasKey => Key != null && IV != null && (State == StateType.Decrypted || State == StateType.Opened);

        protected Aes CreateAes()
        {
            var aes = Aes.Create();
            var key = Convert.FromBase64String(Key.GetStringInsecure());
            var iv = Convert.FromBase64String(IV.GetStringInsecure());
            aes.Key = key;
            aes.IV = iv;
            Clear(key);
            Clear(iv);
            return aes;
        }

        protected static void Clear(byte[] bytes)
        {
            if (bytes != null)
                Array.Clear(bytes, 0, bytes.Length);
        }
    }
}
