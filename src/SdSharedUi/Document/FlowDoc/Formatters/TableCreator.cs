/*
 * Turns a document table into a FitTable. Columns and the header row come first, then an optional
 * title row group, then either the data rows or a single "No Data Found" row. The rows are
 * gathered into one row group, which gets grid lines when the table asks for them. Because the
 * title's row group is added to the table before the main group, the title shows above the header
 * row. CreateCell converts any cell value: nested tables become nested FitTables, elements are
 * rendered through a temporary block-stack entry, and other values become plain text.
 */
using Diag.Document;
using Diag.Ui.Document.FlowDoc.Documents;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using Thickness = System.Windows.Thickness;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal static class TableCreator
	{
		internal static FitTable CreateFitTable(Diag.Document.Table element, ToFlowDocSettings flowDocSettings)
		{
			FitTable fitTable = new FitTable()
			{
				CellSpacing = 0,
				Id = element.Id,
			};

			List<System.Windows.Documents.TableRow> rows = new List<System.Windows.Documents.TableRow>();

			// Without column definitions the table has no columns yet, and AddNoRows adds the
			// columns it needs.
			if (element.TableColumns.Count > 0)
			{
				TableColumns.AddColumns(element, fitTable, rows, flowDocSettings);
			}

			if (element.Title != null)
			{
				AddTitleRow(element, flowDocSettings, fitTable);
			}

			// An empty table still shows one placeholder row.
			if (element.TableRows.Count == 0)
			{
				TableCreatorRows.AddNoRows(fitTable, rows, flowDocSettings);
			}
			else
			{
				TableCreatorRows.AddRows(element, rows, flowDocSettings);
			}

			TableRowGroup rowGroup = new TableRowGroup();

			foreach (System.Windows.Documents.TableRow row in rows)
			{
				rowGroup.Rows.Add(row);
			}

			if (element.HasGridLines)
			{
				TableGridLines.FormatCells(rowGroup, element);
			}

			fitTable.RowGroups.Add(rowGroup);
			return fitTable;
		}

		private static void AddTitleRow(Diag.Document.Table element, ToFlowDocSettings flowDocSettings, Diag.Ui.Document.FlowDoc.Documents.FitTable fitTable)
		{
			System.Windows.Documents.TableRow titleRow = new System.Windows.Documents.TableRow();
			TableCell titleCell = CreateCell(element.Title, flowDocSettings, columnspan: 1, false);
			// With 3 defined columns plus the trailing one, Count is 4 and the title spans 3; with
			// no columns the span stays 1.
			titleCell.ColumnSpan = System.Math.Max(1, fitTable.Columns.Count - 1);
			titleRow.Cells.Add(titleCell);
			titleRow.FontWeight = System.Windows.FontWeights.Bold;
			titleRow.FontStyle = System.Windows.FontStyles.Italic;
			TableRowGroup groupRow = new TableRowGroup();
			groupRow.Rows.Add(titleRow);
			// The title row is the first row of its group, so it gets the grey bold header styling
			// and the borders.
			FormatCells(groupRow, element);
			fitTable.RowGroups.Add(groupRow);
		}


		internal static TableCell CreateCell(object o, ToFlowDocSettings flowDocSettings, int columnspan = 1, bool translate = false)
		{
			// A nested table goes in a padded cell that uses the requested span.
			if (o is Diag.Document.Table table)
			{
				TableCell cell = new TableCell()
				{
					Padding = new Thickness(2),
					ColumnSpan = columnspan,
				};

				FitTable tbl = CreateFitTable(table, flowDocSettings);
				cell.Blocks.Add(tbl);
				return cell;
			}

			if (o is Element element)
			{
				// The temporary entry captures what the element's formatter writes, so the output
				// lands in this cell instead of the enclosing block or the document.
				BlockStackItem tableCellContainer = new BlockStackItem("TableCell.CreateCell");
				flowDocSettings.BlockStackItems.Push(tableCellContainer);
				element.AddToFlowDoc(flowDocSettings);
				flowDocSettings.BlockStackItems.Pop();

				TableCell cell = new TableCell();

				if (tableCellContainer.Blocks.Count > 0)
				{
					cell.Blocks.AddRange(tableCellContainer.Blocks);
				}

				// A block the formatter left open is added after the finished blocks.
				if (tableCellContainer.CurrentBlock != null)
				{
					cell.Blocks.Add(tableCellContainer.CurrentBlock);
				}

				return cell;
			}
			else
			{
				System.Windows.Documents.Paragraph paragraph = new System.Windows.Documents.Paragraph();

				// IGetValue values are computed from the file and the database reader; anything
				// else shows its ToString text.
				if (o is IGetValue getValue)
				{
					paragraph.Append(getValue.GetValue(flowDocSettings.SdFile, flowDocSettings.DbReader).ToString(), flowDocSettings);
				}
				else
				{
					paragraph.Append(o.ToString(), flowDocSettings);
				}

				return new TableCell()
				{
					Blocks =
					{
					paragraph
					},
				};
			}
		}

		private static void FormatCells(TableRowGroup rowgroup, Diag.Document.Table table)
		{
			bool flat = false;
			bool firstRow = true;
			// flat is always false, so rowNum starts at -1 and only the first row counts as a
			// header.
			int rowNum = flat ? -2 : -1; // -2 = header with no titles; -1 = header with titles.

			foreach (System.Windows.Documents.TableRow row in rowgroup.Rows)
			{
				bool firstCell = true;

				foreach (TableCell cell in row.Cells)
				{
					double firstRowValue = firstRow ? 1 : 0;
					double firstColumnValue = firstCell ? 1 : 0;
					cell.BorderBrush = System.Windows.Media.Brushes.Black;
					// Only the first row draws a top border and only the first cell a left one;
					// each cell draws right and bottom, so neighbours share one line.
					cell.BorderThickness = new Thickness(firstColumnValue, firstRowValue, 1, 1);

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
