/*
 * A WPF table that, once loaded, either sizes its columns to their text or empties itself when its
 * condition is false. On load, ResizeColumns first drops each TableRowIf whose condition fails. It
 * then gives every column except the last a fixed width: absolute widths grow by 5, and other
 * columns take the widest text of the single-span cells that start in them. The summed width plus
 * 50 then raises MinPageWidth on any FlowDocument that is the parent of an ancestor of the table.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Diag.Ui.Document.FlowDoc.Documents
{
	public class FitTable : Table
	{
		public string Id { get; set; }
		public Diag.Document.IConditional Conditional { get; set; }

		public FitTable()
		{
			// Sizing waits for Loaded, so rows added after construction, such as those from
			// TableCreator, are measured too.
			Loaded += FitTable_Loaded;
		}

		private void FitTable_Loaded(object sender, RoutedEventArgs e)
		{
			// A null Conditional counts as true, so tables without a condition are always sized
			// and shown.
			if (Conditional == null || Conditional.IsCondition())
			{
				ResizeColumns();
			}
			else
			{
				// Clearing columns and row groups leaves an empty table that renders nothing.
				Columns.Clear();
				RowGroups.Clear();
			}
		}

		public void ResizeColumns()
		{
			double total = 0;

			foreach (TableRowGroup rowGroup in RowGroups)
			{
				// Walking backwards keeps RemoveAt from shifting rows that have not been checked
				// yet.
				for (int inx = rowGroup.Rows.Count - 1; inx >= 0; --inx)
				{
					if (rowGroup.Rows[inx] is TableRowIf ifRow && !ifRow.Conditional.IsCondition())
					{
						rowGroup.Rows.RemoveAt(inx);
					}
				}
			}

			// The last column is neither resized nor counted, such as the extra trailing column
			// that TableColumns.AddColumns appends.
			for (int columnIndex = 0; columnIndex + 1 < Columns.Count; ++columnIndex)
			{
				TableColumn column = Columns[columnIndex];

				if (column.Width.IsAbsolute)
				{
					// An absolute width of 100 becomes 105 and adds 105 to the total.
					column.Width = new GridLength(column.Width.Value + 5);
					total += column.Width.Value;
				}
				else
				{
					double maxWidth = 0;

					foreach (TableRowGroup rowGroup in RowGroups)
					{
						foreach (TableRow row in rowGroup.Rows)
						{
							// position is the first column covered by the current cell; for cells
							// spanning 2 then 1, the second cell starts at 2.
							int position = 0;

							foreach (TableCell cell in row.Cells)
							{
								if (position == columnIndex)
								{
									// A cell spanning several columns adds nothing for this column
									// in this row.
									if (cell.ColumnSpan != 1)
									{
										break;
									}

									if (!(cell.Blocks.FirstBlock is Paragraph paragraph))
									{
										break;
									}

									double width = 0;
									foreach (Inline inline in paragraph.Inlines)
									{
										if (inline is Run run && !string.IsNullOrEmpty(run.Text))
										{
											FormattedText ftext = new FormattedText(run.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(run.FontFamily, run.FontStyle, run.FontWeight, run.FontStretch), run.FontSize, System.Windows.Media.Brushes.Black);
											// Each non-empty Run adds its measured width plus 5;
											// other inline types add nothing.
											width += ftext.Width + 5;
										}
									}

									maxWidth = System.Math.Max(maxWidth, width);
									break;
								}

								// A spanning cell can push position past columnIndex, and then the
								// row has no cell starting there.
								if (position > columnIndex)
								{
									break;
								}

								position += cell.ColumnSpan;
							}
						}
					}

					// With runs measuring 40 and 30, width is 45 + 35 = 80 and the column becomes
					// 85; a star width with no text keeps its width and adds 50.
					if (column.Width.IsAuto || maxWidth > 0)
					{
						column.Width = new GridLength(maxWidth + 5);
						total += (maxWidth + 5);
					}
					else
					{
						total += 50;
					}
				}
			}

			for (FrameworkContentElement fce = (Parent as FrameworkContentElement); fce != null; fce = fce.Parent as FrameworkContentElement)
			{
				if (fce.Parent is FlowDocument)
				{
					FlowDocument fcn = fce.Parent as FlowDocument;
					fcn.MinPageWidth = System.Math.Max(fcn.MinPageWidth, total + 50);
				}
			}
		}
	}
}
