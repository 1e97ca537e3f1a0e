/*
 * Pairs a title string with a WPF DataGridSelectionUnit value; the constructor sets both once, and
 * neither can change afterward.
 */
using System.Windows.Controls;

namespace Diag.Ui.CustomControls
{
  public class SdDataGridSelectionUnit
  {
    public SdDataGridSelectionUnit(string title, DataGridSelectionUnit dataGridSelectionUnit)
    {
      Title = title;
      DataGridSelectionUnit = dataGridSelectionUnit;
    }

    public string Title { get; }
    public DataGridSelectionUnit DataGridSelectionUnit { get; }
  }
}
