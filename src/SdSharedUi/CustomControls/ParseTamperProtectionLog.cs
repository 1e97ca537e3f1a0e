/*
 * Parses tamper protection log values. The message starts at byte 78 on Windows and at byte 67
 * otherwise, and the time is read from JSON searched for 135 bytes past the end of the message.
 */
using System.Text;

namespace Diag.Ui.CustomControls
{
    class ParseTamperProtectionLog : ParseRocksDb
    {
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsWin = new ParseRocksDbOptions(Encoding.UTF8, 78, 135);
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsMac = new ParseRocksDbOptions(Encoding.UTF8, 67, 135);

        protected override ParseRocksDbOptions GetParserOptions(byte[] bytes)
        {
            if (!IsWindows(bytes))
            {
                return _parseRocksDbOptionsMac;
            }

            return _parseRocksDbOptionsWin;
        }
    }
}
