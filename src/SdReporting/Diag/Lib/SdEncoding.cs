using System.IO;
using System.Text;
using Diag.Database.Models.DalreLin;

namespace Diag.Lib
{
    /// <summary>
    /// Guesses the text encoding of a file or a byte range from its byte order mark and content.
    /// </summary>
    public static class SdEncoding
    {
        /// <summary>
        /// Only the start of a file is looked at.
        /// </summary>
        private const int SampleSize = 64 * 1024;

        public static SdArchiveEncoding Detect(string file)
        {
            byte[] buffer = new byte[SampleSize];
            int read;
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                read = stream.Read(buffer, 0, buffer.Length);
            return Detect(buffer, 0, read);
        }

        /// <summary>
        /// A BOM decides first; then NUL bytes mean UTF-16 when they sit in every other byte and
        /// binary otherwise; 7-bit text is ASCII, valid multi-byte UTF-8 is UTF8, anything else ANSI.
        /// </summary>
        public static SdArchiveEncoding Detect(byte[] data, int pos, int len)
        {
            if (data == null || len <= 0 || pos < 0 || pos >= data.Length)
                return SdArchiveEncoding.Unknown;
            if (len > data.Length - pos)
                len = data.Length - pos;

            if (len >= 3 && data[pos] == 0xEF && data[pos + 1] == 0xBB && data[pos + 2] == 0xBF)
                return SdArchiveEncoding.UTF8;
            if (len >= 2 && ((data[pos] == 0xFF && data[pos + 1] == 0xFE) || (data[pos] == 0xFE && data[pos + 1] == 0xFF)))
                return SdArchiveEncoding.Unicode;

            int nulEven = 0, nulOdd = 0;
            bool isAscii = true;
            for (int i = 0; i < len; i++)
            {
                byte b = data[pos + i];
                if (b == 0)
                {
                    if (i % 2 == 0) nulEven++;
                    else nulOdd++;
                }
                else if (b >= 0x80)
                    isAscii = false;
            }

            if (nulEven + nulOdd > 0)
            {
                // UTF-16 text of Latin characters has a NUL in every other byte and none between.
                int pairs = len / 2;
                bool isUtf16 = pairs > 0 && ((nulOdd >= pairs * 3 / 4 && nulEven == 0) || (nulEven >= pairs * 3 / 4 && nulOdd == 0));
                return isUtf16 ? SdArchiveEncoding.Unicode : SdArchiveEncoding.Binary;
            }

            if (isAscii)
                return SdArchiveEncoding.ASCII;

            return IsUtf8(data, pos, len) ? SdArchiveEncoding.UTF8 : SdArchiveEncoding.ANSI;
        }

        /// <summary>
        /// The encoding to read the file with: UTF-8 for UTF-8 and 7-bit text, UTF-16 for Unicode,
        /// Latin-1 for the rest.
        /// </summary>
        public static Encoding GetEncoding(string file)
        {
            switch (Detect(file))
            {
                case SdArchiveEncoding.UTF8:
                case SdArchiveEncoding.ASCII:
                    return Encoding.UTF8;
                case SdArchiveEncoding.Unicode:
                    return Encoding.Unicode;
                default:
                    return Encoding.Latin1;
            }
        }

        /// <summary>
        /// True when every byte of 0x80 and above belongs to a well-formed UTF-8 sequence; a
        /// sequence cut off by the end of the range counts as well-formed.
        /// </summary>
        private static bool IsUtf8(byte[] data, int pos, int len)
        {
            int end = pos + len;
            int i = pos;
            while (i < end)
            {
                byte b = data[i];
                int follow;
                if (b < 0x80) follow = 0;
                else if (b >= 0xC2 && b <= 0xDF) follow = 1;
                else if (b >= 0xE0 && b <= 0xEF) follow = 2;
                else if (b >= 0xF0 && b <= 0xF4) follow = 3;
                else return false;

                i++;
                for (int k = 0; k < follow && i < end; k++, i++)
                    if ((data[i] & 0xC0) != 0x80)
                        return false;
            }
            return true;
        }
    }
}
