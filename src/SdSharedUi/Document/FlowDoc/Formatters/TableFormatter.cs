/*
 * Adds a document table to the flow document as a FitTable built by TableCreator. AddTitle has an
 * empty body, so the only title shown is the title row that TableCreator builds.
 */
using Diag.Document;
using System.Windows.Documents;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal class TableFormatter : ToFlowDocFormatter<Diag.Document.Table>
	{
		protected override void OnAdd(Diag.Document.Table element, ToFlowDocSettings flowDocSettings)
		{
			AddTitle(element, flowDocSettings);

			Diag.Ui.Document.FlowDoc.Documents.FitTable table = TableCreator.CreateFitTable(element, flowDocSettings);
			flowDocSettings.Add(table);
		}

		private void AddTitle(Diag.Document.Table table, ToFlowDocSettings flowDocSettings)
		{
		}
	}
}
