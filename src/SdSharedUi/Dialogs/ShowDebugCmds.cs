/*
 * Shows one debug status entry together with a grid of the logged command records for its action.
 * The window binds the status icon, title and description straight from the DebugStatusUi it was
 * given. It also hands the grid its view model through DataContext. On activation the view model
 * builds a new SdDataGridVm over a DbDataTable, using the current user's database configuration
 * and decryption key. That table reads SdLogCmd records through a realm query with six columns.
 * The query is then filtered to rows whose LogActionName equals the status entry's Name.
 */
using Seltabex.Ui.CustomControls;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Ui.CustomControls;
using Diag.Ui.Pages;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Windows;
using Seltabex.Database;

namespace Diag.Ui.Dialogs
{
    public partial class ShowDebugCmds : ReactiveWindow<ShowDebugCmdsVm>
    {
        public ShowDebugCmds()
        {
        }

        public ShowDebugCmds(DebugStatusUi debugActionUi)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            Title = Properties.Current.ToolName;
            ViewModel = new ShowDebugCmdsVm(debugActionUi);

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.DebugStatusUi.StatusIcon, v => v.debugStatus.Source).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.DebugStatusUi.ComponentTitle, v => v.debugTitle.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.DebugStatusUi.Description, v => v.debugDescription.Text).DisposeWith(disposables);
                // The grid control takes its view model through DataContext, so replacing
                // SdDataGridVm on each activation rebinds the grid.
                this.Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGridDb.DataContext).DisposeWith(disposables);
            });
        }
    }

    public class ShowDebugCmdsVm : ViewModel
    {
        [Reactive] public SdDataGridVm SdDataGridVm { get; set; }
        public DebugStatusUi DebugStatusUi { get; }

        public ShowDebugCmdsVm(DebugStatusUi debugStatusUi)
        {
            DebugStatusUi = debugStatusUi;
        }
        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            SdDataGridVm = CreateSdDataGridVm();
        }

        private SdDataGridVm CreateSdDataGridVm()
        {
            // Only the first column gets an explicit header, "Date", and a third argument; the
            // other columns pass just the property name.
            List<DbColumn> dbColumns = new List<DbColumn>()
                    {
                        new DbColumn(nameof(SdLogCmd.DateTimeUtc), "Date", true),
                        new DbColumn(nameof(SdLogCmd.StatusStr)),
                        new DbColumn(nameof(SdLogCmd.StageStr)),
                        new DbColumn(nameof(SdLogCmd.Output)),
                        new DbColumn(nameof(SdLogCmd.Purpose)),
                        new DbColumn(nameof(SdLogCmd.Change))
                    };

            UserData userData = Properties.Current.UserData;

            ViewDbDataGrid viewDbDataGrid = new ViewDbDataGrid(string.Empty, new DbRealmQuery(typeof(SdLogCmd), dbColumns));
            SdDataGridVm vm = new SdDataGridVm(new DbDataTable(userData.DbConfig, userData.DecryptionKey, viewDbDataGrid));

            // Backslashes are escaped before quotes so that the backslash added in front of a
            // quote is not doubled. For example, A'B\C becomes A\'B\\C, and a null Name gives an
            // empty string that matches LogActionName == ''.
            string name = (DebugStatusUi.Name ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            // Set on the grid's query after the DbDataTable is constructed, and marked as
            // filtered.
            viewDbDataGrid.DbQuery.Where = "LogActionName == '" + name + "'";
            viewDbDataGrid.DbQuery.IsFiltered = true;

            return vm;
        }
    }
}
