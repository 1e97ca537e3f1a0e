/*
 * Copies a document text style onto a WPF text element: the font size only when
 * Converters.IsFontSize accepts it, and the font style and weight always. A null style changes
 * nothing.
 */
using Diag.Document;
using System.Windows.Documents;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal static class TextElementSetter
	{
		internal static void SetFrom(this TextElement toText, TextStyle fromText)
		{
			if (fromText == null)
			{
				return;
			}

			if (Converters.IsFontSize(fromText.FontSize))
			{
				toText.FontSize = fromText.FontSize;
			}

			toText.FontStyle = Converters.ToFontStyle(fromText.FontStyle);
			toText.FontWeight = Converters.ToFontWeight(fromText.FontWeight);
		}
	}
}
