using System.Security.Cryptography;

namespace Diag.Lib
{
    /// <summary>
    /// Random names that are safe in file and folder paths.
    /// </summary>
    public static class RandomStringGenerator
    {
        private const string Chars = "abcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>
        /// length random lower-case letters and digits.
        /// </summary>
        public static string NextString(int length = 12) => RandomNumberGenerator.GetString(Chars, length);
    }
}
