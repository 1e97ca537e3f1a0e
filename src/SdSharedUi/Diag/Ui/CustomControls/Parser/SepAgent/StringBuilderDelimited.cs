// Missing piece: the one-argument AppendDelimited the SEP log parsers call. The separator is the
// "; " their category-only text uses ("Spyware; Virus").
using System.Text;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
    internal static class StringBuilderDelimited
    {
        internal static void AppendDelimited(this StringBuilder sb, string value)
        {
            sb.AppendDelimited(value, "; ");
        }
    }
}
