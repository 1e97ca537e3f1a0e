/*
 * Parses EAP logs in RocksDb format. It chooses among four option sets by platform and by the byte
 * just after Index1: a nonzero byte selects UTF-8, and zero selects Unicode. It also places the
 * epoch time relative to Index1 and the string length.
 */
using System.Text;

namespace Diag.Ui.CustomControls
{
    public class ParseEapLog : ParseRocksDb
    {
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsWin1 = new ParseRocksDbOptions(
            Encoding.Unicode, 78);
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsWin2 = new ParseRocksDbOptions(
            Encoding.UTF8, 78);
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsMac1 = new ParseRocksDbOptions(
            Encoding.Unicode, 67);
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsMac2 = new ParseRocksDbOptions(
            Encoding.UTF8, 67);

        protected override ParseRocksDbOptions GetParserOptions(byte[] bytes)
        {
            // If the buffer is too short to hold the byte at Index1 + 1 (79 for Index1 78), that
            // byte cannot be read, so Unicode is assumed.
            if (bytes.Length <= (_parseRocksDbOptionsWin1.Index1) + 1)
            {
                return !IsWindows(bytes)
                    ? _parseRocksDbOptionsMac1
                    : _parseRocksDbOptionsWin1;
            }

            if (IsWindows(bytes))
            {
                // With Index1 78, a nonzero byte 79 selects UTF-8; a zero there selects Unicode.
                return bytes[(_parseRocksDbOptionsWin1.Index1) + 1] != 0
                    ? _parseRocksDbOptionsWin2
                    : _parseRocksDbOptionsWin1;
            }

            return bytes[(_parseRocksDbOptionsMac1.Index1) + 1] != 0
                ? _parseRocksDbOptionsMac2
                : _parseRocksDbOptionsMac1;
        }

        protected override int EpochTimeIndex(int strLen, ParseRocksDbOptions parseRocksDbOptions)
        {
            // Index1 78, strLen 20: the result is 78 + 20 + 9 = 107 when IsByteChar is true, or
            // 108 otherwise.
            var idx = parseRocksDbOptions.IsByteChar ? 9 : 10;
            return parseRocksDbOptions.Index1 + strLen + idx;
        }
    }
}
