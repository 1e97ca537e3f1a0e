/*
 * Parses WssLog values. The message starts at byte 78 on Windows and at byte 67 otherwise, and the
 * time is an epoch value, not JSON.
 */
using System.Text;

namespace Diag.Ui.CustomControls
{
    public class ParseWssLog : ParseRocksDb
    {
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsWin = new ParseRocksDbOptions(Encoding.UTF8, 78);
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsMac = new ParseRocksDbOptions(Encoding.UTF8, 67);

        protected override ParseRocksDbOptions GetParserOptions(byte[] bytes)
        {
            if (!IsWindows(bytes))
            {
                return _parseRocksDbOptionsMac;
            }

            return _parseRocksDbOptionsWin;
        }

        /// <summary>
        /// Returns an offset nine bytes past the message. With Index1 78 and a 20-byte message it
        /// returns 107.
        /// </summary>
        protected override int EpochTimeIndex(int strLen, ParseRocksDbOptions parseRocksDbOptions)
        {
            return parseRocksDbOptions.Index1 + strLen + 9;
        }
    }
}
