/*
 * Holds one optional command for the scan options list: its title, command text, command type and
 * whether the user has ticked it.
 */
using Diag.CmdLineCommands;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;

public class OptionalCmd: ReactiveObject
{
    /// <summary>
    /// The attribute makes IsChecked raise change notifications, so a ticked box can reach whatever
    /// observes it.
    /// </summary>
    [Reactive] public bool IsChecked { get; set; }
    public string Title { get; set; }
    public string Cmd { get; set; }
    public CmdLineSdOptional.CommandType CommandType { get; set; }

    public OptionalCmd() {}

    public OptionalCmd(bool isChecked, CmdLineSdOptional.CommandType commandType, string title, string cmd)
    {
        IsChecked = isChecked;
        CommandType = commandType;
        Title = title;
        Cmd = cmd;
    }
}
