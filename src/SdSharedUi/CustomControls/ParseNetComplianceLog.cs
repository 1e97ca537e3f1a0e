/*
 * Gives network compliance log values their parser settings: the message starts at byte 106 and
 * the time comes from JSON found after the message.
 */
using System.Text;

namespace Diag.Ui.CustomControls
{
    public class ParseNetComplianceLog : ParseRocksDb
    {
        /// <summary>
        /// Index2 0 starts the JSON search right at the end of the message.
        /// </summary>
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsWin = new ParseRocksDbOptions(Encoding.UTF8, 106, 0);
        private static readonly ParseRocksDbOptions _parseRocksDbOptionsMac = new ParseRocksDbOptions(Encoding.UTF8, 106, 0);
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
