/*
 * A Help menu entry whose command opens the command-line help dialog modally. Its control Name is
 * the caption with all whitespace removed.
 */
using ReactiveUI;
using System.Windows.Controls;

namespace Diag.Collect.Win.Start
{
  public class CmdLineMenu : MenuItem
  {
    public const string LtId = "Command Line Options";

    public CmdLineMenu()
    {
      Name = LtId.TrimAllWhitespace();
      Header = LtId;
      Command = ReactiveCommand.Create<System.Reactive.Unit>(p =>
      {
        var clh = new Dialogs.ShowCmdLineHelp();
        clh.ShowDialog();
      });
    }
  }
}
