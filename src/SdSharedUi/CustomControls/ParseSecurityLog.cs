/*
 * Parses security log values with one set of settings for every value: the message starts at byte
 * 106 and the time is an epoch value, not JSON.
 */
using System.Text;

namespace Diag.Ui.CustomControls
{
    public class ParseSecurityLog : ParseRocksDb
    {
        private static ParseRocksDbOptions _parseRocksDbOptions = new ParseRocksDbOptions(Encoding.UTF8, 106);

        protected override ParseRocksDbOptions GetParserOptions(byte[] bytes)
        {
            return _parseRocksDbOptions;
        }

        protected override int EpochTimeIndex(int strLen, ParseRocksDbOptions parseRocksDbOptions)
        {
            return 38;
        }
    }
}
