/*
 * A table row that FitTable.ResizeColumns removes on load when its Conditional evaluates to false.
 */
using Diag.Document;
using System.Windows.Documents;

namespace Diag.Ui.Document.FlowDoc.Documents
{
	public class TableRowIf : System.Windows.Documents.TableRow
	{
		public IConditional Conditional { get; set; }
	}
}
