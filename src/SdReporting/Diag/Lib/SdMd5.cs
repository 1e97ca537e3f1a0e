using System.Security.Cryptography;
using System.Text;

namespace Diag.Lib
{
    /// <summary>
    /// MD5 of a text, used to tell reports of the same exception apart from others.
    /// </summary>
    public sealed class SdMd5
    {
        /// <summary>
        /// The MD5 of the UTF-8 bytes of value as 32 lower-case hex digits.
        /// </summary>
        public string ComputeHash(string value)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(value));
            var hashBuilder = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
                hashBuilder.AppendFormat("{0:x2}", b);
            return hashBuilder.ToString();
        }
    }
}
