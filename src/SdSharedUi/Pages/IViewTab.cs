/*
 * A view tab's contract: title, path, pin state and close mode, plus close and pin commands and a
 * list of error command ids.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Diag.Ui.Pages
{
    public interface IViewTab
    {
        bool IsTabPinned { get; set; }
        string TabTitle { get; set; }
        string TabPath { get; set; }
        ViewTabModel.TabClose TabClose { get; set; }
        ICommand TabCloseCommand { get; }
        ICommand TabPinCommand { get; }
        List<string> ErrorCmdIds { get; set; }
    }
}
