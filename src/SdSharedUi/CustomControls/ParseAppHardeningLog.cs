/*
 * Parses app hardening logs in RocksDb format. It chooses Windows or Mac options from the bytes.
 * Both use Unicode and 120, and they differ only in the second value, 78 or 67.
 */
using System.Text;

namespace Diag.Ui.CustomControls
{
    public class ParseAppHardeningLog : ParseRocksDb
    {
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsWin = new ParseRocksDbOptions(
            Encoding.Unicode, 78, 120);
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsMac = new ParseRocksDbOptions(
            Encoding.Unicode, 67, 120);

        protected override ParseRocksDbOptions GetParserOptions(byte[] bytes)
        {
            // Any buffer that IsWindows rejects is parsed with the Mac options.
            return !IsWindows(bytes) ? _parseRocksDbOptionsMac : _parseRocksDbOptionsWin;
        }
    }
}
