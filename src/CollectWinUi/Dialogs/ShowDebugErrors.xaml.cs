/*
 * Shows a dialog, owned by the application's main window, that says which command phase failed and
 * lists the command log rows in error. The view model picks the message from the error type. On
 * activation it builds a grid of SdLogCmd records, filtered to the first log action that has a
 * command with an Error stage. Continue closes the dialog with a true result through the IClose
 * view.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Collect.LogProd;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Ui;
using Diag.Ui.CustomControls;
using Diag.Ui.Dialogs;
using Seltabex.Database;
using Seltabex.Ui.CustomControls;
using Reproduce = Diag.Collect.Win.Ui.Wizards.Scan.Reproduce;

namespace Diag.Collect.Win.Ui.Dialogs;

/// <summary>
/// Interaction logic for ShowDebugErrors.xaml
/// </summary>
public partial class ShowDebugErrors : ReactiveWindow<ShowDebugErrorsVm>, IClose
{
    /// <summary>
    /// With no argument the dialog shows the message for the Creating error type.
    /// </summary>
    public ShowDebugErrors() : this(Reproduce.ReproduceVm.ErrorType.Creating)
    {
    }

    public ShowDebugErrors(Reproduce.ReproduceVm.ErrorType error)
    {
        InitializeComponent();

        Owner = Application.Current.MainWindow;
        Title = Diag.Properties.Current.ToolName;

        // The window passes itself as IClose, so the view model can close it without depending on
        // the window class.
        ViewModel = new ShowDebugErrorsVm(error, this);

        // Bindings made here are disposed when the view deactivates, so showing the view again
        // does not stack duplicate bindings.
        this.WhenActivated(disposables =>
        {
            this.Bind(ViewModel, vm => vm.SdDataGridVm,
                v => v.sdDataGridDb.DataContext)
                .DisposeWith(disposables);

            this.OneWayBind(ViewModel, vm => vm.Error, v => v.error.Text)
                .DisposeWith(disposables);

            this.OneWayBind(ViewModel, vm => vm.ContinueCmd, x => x.continueButton.Command)
                .DisposeWith(disposables);
        });
    }

    /// <summary>
    /// DialogResult is set before closing, so a caller using ShowDialog gets the value; ContinueCmd
    /// passes true.
    /// </summary>
    public void Close(bool? result)
    {
        DialogResult = result;
        Close();
    }
}

public class ShowDebugErrorsVm : ViewModel
{
    public ShowDebugErrorsVm(Reproduce.ReproduceVm.ErrorType error, IClose view)
    {
        _view = view;

        // The queues are flushed here in the constructor, before OnActivated builds the grid and
        // its query.
        Diag.Properties.Current.UserData.FlushQueues();

        switch (error)
        {
            case Reproduce.ReproduceVm.ErrorType.Creating:
                Error = "An error occurred while creating the commands.";
                break;
            case Reproduce.ReproduceVm.ErrorType.Disabling:
                Error = "An error occurred while disabling the commands.";
                break;
            // Every error type other than Creating or Disabling falls here and gets the enabling
            // message.
            default:
                Error = "An error occurred while enabling the commands.  The commands before the error have restored the previous state.";
                break;
        }
    }

    protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
    {
        // The grid view model and the Continue command are rebuilt on each activation.
        SdDataGridVm = CreateSdDataGridVm();

        // Commands
        ContinueCmd = ReactiveCommand.Create<Unit>(p =>
        {
            _view.Close(true);
        });
    }

    private SdDataGridVm CreateSdDataGridVm()
    {
        var columns = new List<DbColumn>()
        {
            new DbColumn("Stage"),
            new DbColumn("Output"),
            new DbColumn("Purpose"),
            new DbColumn("Change"),
        };
        var userData = Diag.Properties.Current.UserData;

        // The query reads SdLogCmd records and shows only the four columns above; the Where clause
        // set below narrows the rows.
        var viewDbDataGrid = new ViewDbDataGrid(string.Empty, new DbRealmQuery(typeof(SdLogCmd), columns));
        var sdDataGridVm = new SdDataGridVm(new DbDataTable(userData.DbConfig, userData.DecryptionKey, viewDbDataGrid));

        // For example, if action 7 holds a command with an Error stage, the filter becomes
        // LogActionId == 7 AND StatusStr == 'Error'. If no stage is in error, the id is 0.
        int logActionId = GetDebugActionId();

        viewDbDataGrid.DbQuery.Where =
            $"LogActionId == {logActionId} AND StatusStr == 'Error'";
        viewDbDataGrid.DbQuery.IsFiltered = true;

        return sdDataGridVm;
    }

    /// <summary>
    /// Walks the current log session's products, actions, commands and status stages in order. It
    /// returns the Id of the first action containing any stage with Error status, or 0 when there
    /// is none.
    /// </summary>
    private int GetDebugActionId()
    {
        foreach (LogProduct logProduct in LogSession.Current.LogProducts)
        {
            foreach (LogAction logAction in logProduct.LogActions)
            {
                foreach (var cmd in logAction.LogCmds)
                {
                    foreach (var stage in cmd.LogStatus)
                    {
                        if (stage.Status == SdLogCmd.Enums.StatusType.Error)
                        {
                            return logAction.Id;
                        }
                    }
                }
            }
        }

        return 0;
    }

    private readonly IClose _view;
    [Reactive]
    public SdDataGridVm SdDataGridVm { get; set; }
    [Reactive]
    public string Error { get; set; }
    public ReactiveCommand<Unit, Unit> ContinueCmd { get; set; }
}
