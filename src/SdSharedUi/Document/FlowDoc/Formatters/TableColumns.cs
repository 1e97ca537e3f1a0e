/*
 * Builds the WPF columns and the optional header row of a table from its column definitions. Each
 * column gets a parsed width, or Auto when none is given, and a header cell, which is empty when
 * the column has no caption. The header row is added only when at least one caption exists. One
 * extra column is appended after all the defined ones, so callers that span Columns.Count - 1
 * cover exactly the defined columns.
 */
using Diag.Document;
using Diag.Ui.Document.FlowDoc.Documents;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System;
using Thickness = System.Windows.Thickness;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal static class TableColumns
	{
		internal static void AddColumns(Diag.Document.Table table, FitTable fitTable, List<System.Windows.Documents.TableRow> rows, ToFlowDocSettings flowDocSettings)
		{
			System.Windows.Documents.TableRow row = new System.Windows.Documents.TableRow();
			bool hasHeaders = false;
			int index = 0;

			foreach (Diag.Document.TableColumn column in table.TableColumns)
			{
				System.Windows.Documents.TableColumn wpfColumn = new System.Windows.Documents.TableColumn();

				if (!column.Width.IsNullOrEmpty())
				{
					GridLengthConverter converter = new GridLengthConverter();
					// GridLengthConverter accepts forms such as "120", "Auto" or "2*".
					wpfColumn.Width = (GridLength)converter.ConvertFromString(column.Width);
				}
				else
				{
					wpfColumn.Width = GridLength.Auto;
				}

				fitTable.Columns.Add(wpfColumn);

				string caption = column.Caption;

				if (!column.Caption.IsNullOrEmpty())
				{
					hasHeaders = true;
				}

				// Without a table HeaderStyle, captions are set in bold.
				TextStyle extendedStyle = table.HeaderStyle ?? new TextStyle() { FontStyle = Diag.Document.FontStyle.Bold };
				Text text = new Text(caption, extendedStyle);

				// Columns without a caption get an empty header cell, so later headers stay
				// over their own columns.
				if (!column.Caption.IsNullOrEmpty())
				{
					row.Cells.Add(CreateCell(text, flowDocSettings));
				}
				else
				{
					row.Cells.Add(new TableCell());
				}

				++index;
			}

			// With 3 defined columns the table ends up with 4 columns.
			fitTable.Columns.Add(new System.Windows.Documents.TableColumn());

			if (hasHeaders)
			{
				rows.Add(row);
			}
		}

		/// <summary>
		/// Puts the text in a new paragraph inside a cell with 2 units of padding on each side.
		/// </summary>
		private static TableCell CreateCell(Text text, ToFlowDocSettings flowDocSettings, int columnspan = 1)
		{
			System.Windows.Documents.Paragraph paragraph = new System.Windows.Documents.Paragraph();
			paragraph.Append(text, flowDocSettings);

			return new TableCell()
			{
				Padding = new Thickness(2),
				ColumnSpan = columnspan,
				Blocks =
				{
					paragraph
				},
			};
		}
	}
}
