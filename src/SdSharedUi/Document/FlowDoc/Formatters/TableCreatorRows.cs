/*
 * Fills the row list for a table: a single placeholder row when there is no data, otherwise one
 * WPF row per source row. Cells are placed by position, and the items at the first column whose
 * DataType is Status are rendered as status text instead of through TableCreator.CreateCell.
 */
using Diag.Document;
using Diag.Ui.Document.FlowDoc.Documents;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using Thickness = System.Windows.Thickness;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal static class TableCreatorRows
	{
		internal static void AddNoRows(FitTable fitTable, List<System.Windows.Documents.TableRow> rows, ToFlowDocSettings flowDocSettings)
		{
			System.Windows.Documents.TableRow row = new System.Windows.Documents.TableRow();
			Text text = new Text("No Data Found")
			{
				FontStyle = Diag.Document.FontStyle.Italic,
			};

			// Making at least 2 columns keeps the span Columns.Count - 1 at 1 or more.
			while (fitTable.Columns.Count < 2)
			{
				fitTable.Columns.Add(new System.Windows.Documents.TableColumn());
			}

			row.Cells.Add(TableCreator.CreateCell(text, flowDocSettings, fitTable.Columns.Count - 1));
			rows.Add(row);
		}

		internal static void AddRows(Diag.Document.Table table, List<System.Windows.Documents.TableRow> rows, ToFlowDocSettings flowDocSettings)
		{
			// -1 means no status column, and no cell position ever matches it.
			int statusColumnIndex = GetStatusColumnIndex(table);

			foreach (Diag.Document.TableRow sourceTableRow in table.TableRows)
			{
				System.Windows.Documents.TableRow destinationTableRow = new System.Windows.Documents.TableRow();
				int colPos = 0;

				// colPos counts items, not column spans.
				foreach (Element item in sourceTableRow.Items)
				{
					TableCell cell;
					if (colPos == statusColumnIndex)
					{
						cell = CreateStatusCell(item, flowDocSettings);
					}
					else
					{
						cell = TableCreator.CreateCell(item, flowDocSettings);
					}

					++colPos;
					destinationTableRow.Cells.Add(cell);
				}

				rows.Add(destinationTableRow);
			}
		}

		private static int GetStatusColumnIndex(Diag.Document.Table table)
		{
			int colPos = 0;

			foreach (Diag.Document.TableColumn column in table.TableColumns)
			{
				if (column.DataType == typeof(Status))
				{
					// Only the first status column is used.
					return colPos;
				}

				++colPos;
			}

			return -1;
		}

		private static TableCell CreateStatusCell(object o, ToFlowDocSettings flowDocSettings, int columnspan = 1)
		{
			System.Windows.Documents.Paragraph paragraph = new System.Windows.Documents.Paragraph();

			if (o != null)
			{
				// A value that does not parse as a status stays blank.
				string strValue = string.Empty;

				// A DocStatus element gives its own status, other values are parsed from their text.
				// Values that parse as a status show a symbol only when status symbols are
				// enabled, and otherwise stay blank; a null value shows "Unknown".
				if (Enum.TryParse((o as Diag.Document.DocStatus)?.Status.ToString() ?? o.ToString(), out Diag.Document.Status status))
				{
					if (flowDocSettings.Display.HasFlag(Diag.Document.Display.StatusSymbols))
					{
						strValue = status.ToBreakFixStr();
					}
				}

				paragraph.Append(strValue, flowDocSettings);
			}
			else
			{
				paragraph.Append("Unknown", flowDocSettings);
			}

			// Status cells get the same padding as header cells.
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
