// Missing piece: the field tokenizer the SEP agent log parsers share (one instance per log, Init per line).
namespace Diag.Lib
{
    /// <summary>
    /// Walks one line field by field. Empty fields count as fields (two delimiters in a row give an
    /// empty token), and reading past the end gives an empty string.
    /// </summary>
    public class SdStringTokenizer
    {
        private string _text = string.Empty;
        private int _position;

        public void Init(string text)
        {
            _text = text ?? string.Empty;
            _position = 0;
        }

        /// <summary>
        /// Returns the text up to the next character found in delimiters and moves past that
        /// delimiter.
        /// </summary>
        public string NextToken(string delimiters)
        {
            if (_position > _text.Length)
                return string.Empty;

            var end = _text.IndexOfAny(delimiters.ToCharArray(), _position);
            if (end < 0)
                end = _text.Length;

            var token = _text.Substring(_position, end - _position);
            _position = end + 1;
            return token;
        }

        /// <summary>
        /// Returns the count-th next token: the count - 1 tokens before it are read and dropped, so
        /// NextToken(d, 1) is NextToken(d).
        /// </summary>
        public string NextToken(string delimiters, int count)
        {
            var token = string.Empty;
            for (var i = 0; i < count; i++)
                token = NextToken(delimiters);
            return token;
        }
    }
}
