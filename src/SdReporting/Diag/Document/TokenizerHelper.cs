// Missing piece: splits a list of values separated by commas and/or white space (a semicolon
// where the culture writes decimals with a comma).
using System.Globalization;

namespace Diag.Document
{
    internal sealed class TokenizerHelper
    {
        private readonly string[] _tokens;
        private int _index = -1;

        internal TokenizerHelper(string str, CultureInfo cultureInfo)
        {
            char separator = cultureInfo.NumberFormat.NumberDecimalSeparator == "," ? ';' : ',';
            _tokens = (str ?? string.Empty).Split(new[] { separator, ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal bool NextToken()
        {
            if (_index + 1 >= _tokens.Length)
                return false;
            _index++;
            return true;
        }

        internal string GetCurrentToken() => _index >= 0 && _index < _tokens.Length ? _tokens[_index] : null;
    }
}
