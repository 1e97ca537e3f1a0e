// Stand-in for ICSharpCode.AvalonEdit.Utils.FileReader of the AvalonEdit package: opens a text
// stream, taking the encoding from a byte order mark when there is one, else the given default.
using System.IO;
using System.Text;

namespace ICSharpCode.AvalonEdit.Utils
{
    public static class FileReader
    {
        public static StreamReader OpenStream(Stream stream, Encoding defaultEncoding)
        {
            return new StreamReader(stream, defaultEncoding ?? Encoding.UTF8, detectEncodingFromByteOrderMarks: true);
        }
    }
}
