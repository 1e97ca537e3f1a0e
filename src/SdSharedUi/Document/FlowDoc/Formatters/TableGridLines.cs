/*
 * Draws black grid lines on a row group's cells and styles the first row as a grey, bold header
 * aligned by the table's TitleAlignment.
 */
using Diag.Document;
using System.Windows;
using System.Windows.Documents;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal static class TableGridLines
	{
		internal static void FormatCells(TableRowGroup rowGroup, Diag.Document.Table table)
		{
			bool flat = false;
			bool firstRow = true;
			// flat is always false, so rowNum starts at -1 and only the first row gets header
			// styling.
			int rowNum = flat ? -2 : -1; // -2 = header with no titles; -1 = header with titles.

			foreach (System.Windows.Documents.TableRow row in rowGroup.Rows)
			{
				bool firstCell = true;

				foreach (TableCell cell in row.Cells)
				{
					double firstRowValue = firstRow ? 1 : 0;
					double firstColumnValue = firstCell ? 1 : 0;
					cell.BorderBrush = System.Windows.Media.Brushes.Black;
					// The first row and first cell also draw top and left borders; others draw
					// only right and bottom, so lines are never doubled.
					cell.BorderThickness = new System.Windows.Thickness(firstColumnValue, firstRowValue, 1, 1);

					if (rowNum < 0)
					{
						cell.Background = System.Windows.Media.Brushes.LightGray;
						cell.FontWeight = System.Windows.FontWeights.Bold;
						cell.TextAlignment = table.TitleAlignment.ConvertTo();
					}

					firstCell = false;
				}

				firstRow = false;
				++rowNum;
			}
		}
	}
}
