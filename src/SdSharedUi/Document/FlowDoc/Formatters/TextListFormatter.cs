/*
 * Renders a text list as a WPF List with one paragraph per item and the list's marker type mapped
 * to a WPF marker style. Only items for which IsDisplayed returns true under the current settings
 * appear. The list is always added to the document's top-level Blocks, not through the block
 * stack.
 */
using Diag.Document;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal class TextListFormatter : ToFlowDocFormatter<Diag.Document.TextList>
	{
		protected override void OnAdd(Diag.Document.TextList element, ToFlowDocSettings flowDocSettings)
		{
			List list = new List()
			{
				MarkerStyle = Convert(element.Type),
			};

			// FindAll builds a new list, so the element's own items are left unchanged.
			foreach (Diag.Document.Text t in element.Items.FindAll(p => p.IsDisplayed(flowDocSettings)))
			{
				ListItem listItem = new ListItem();
				System.Windows.Documents.Paragraph paragraph = new System.Windows.Documents.Paragraph();
				paragraph.Append(t, flowDocSettings);
				listItem.Blocks.Add(paragraph);
				list.ListItems.Add(listItem);
			}

			flowDocSettings.FlowDocument.Blocks.Add(list);
		}

		private TextMarkerStyle Convert(TextList.TextListType type)
		{
			switch (type)
			{
				case TextList.TextListType.Box:
					return TextMarkerStyle.Box;
				case TextList.TextListType.Circle:
					return TextMarkerStyle.Circle;
				case TextList.TextListType.Decimal:
					return TextMarkerStyle.Decimal;
				case TextList.TextListType.Disc:
					return TextMarkerStyle.Disc;
				case TextList.TextListType.LowerLatin:
					return TextMarkerStyle.LowerLatin;
				case TextList.TextListType.LowerRoman:
					return TextMarkerStyle.LowerRoman;
				case TextList.TextListType.Square:
					return TextMarkerStyle.Square;
				case TextList.TextListType.UpperLatin:
					return TextMarkerStyle.UpperLatin;
				case TextList.TextListType.UpperRoman:
					return TextMarkerStyle.UpperRoman;
				// A type with no mapping gets no marker.
				default:
					return TextMarkerStyle.None;
			}
		}
	}
}
