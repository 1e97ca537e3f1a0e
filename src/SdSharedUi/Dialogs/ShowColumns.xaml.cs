/*
 * Lets the user pick which data grid columns are visible and put them back to their default
 * visibility. The window is built from a list of DbColumn and creates ShowColumnsVm with itself as
 * the IClose target. The view model copies each column into a ViewDataGridColumnUi held in a
 * SourceList. On activation, one subscription mirrors that list into Items for the items control.
 * A second subscription recomputes whether any column differs from its default, and that result
 * enables the reset button. Toggles change only the wrappers' IsVisible, because each DbColumn's
 * values are copied in when its wrapper is built.
 */
using Diag.Database;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;

namespace Diag.Ui.Dialogs
{
    public partial class ShowColumns : ReactiveWindow<ShowColumnsVm>, IClose
    {
        public ReactiveCommand<Unit, Unit> CloseOkCmd { get; set; }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent and the activation
        /// bindings are set up before the view model is assigned.
        /// </summary>
        public ShowColumns(List<DbColumn> columns) : this()
        {
            ViewModel = new ShowColumnsVm(columns, this);
        }

        public ShowColumns()
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;
            Title = Properties.Current.ToolName;

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, x => x.Items, x => x.items.ItemsSource).DisposeWith(disposables);
                this.OneWayBind(ViewModel, x => x.IsDefaultButtonEnabled, x => x.resetButton.IsEnabled).DisposeWith(disposables);
                this.OneWayBind(ViewModel, x => x.CloseOkCmd, x => x.okButton.Command).DisposeWith(disposables);
                this.OneWayBind(ViewModel, x => x.ResetCmd, x => x.resetButton.Command).DisposeWith(disposables);
            });
        }

        /// <summary>
        /// DialogResult can only be set while the window is shown with ShowDialog, so callers of
        /// this IClose member must open the dialog modally.
        /// </summary>
        public void Close(bool? result)
        {
            DialogResult = result;
            Close();
        }
    }

    public class ShowColumnsVm : ViewModel
    {
        private IClose _view;
        /// <summary>
        /// Owns the wrapper objects; Items is only the bound projection of this list and is not
        /// edited directly.
        /// </summary>
        private SourceList<ViewDataGridColumnUi> _items;

        public IObservableCollection<ViewDataGridColumnUi> Items { get; } = new ObservableCollectionExtended<ViewDataGridColumnUi>();

        [Reactive] public bool IsDefaultButtonEnabled { get; set; }
        public ReactiveCommand<Unit, Unit> CloseOkCmd { get; set; }
        public ReactiveCommand<Unit, Unit> ResetCmd { get; set; }

        public ShowColumnsVm(List<DbColumn> columns, IClose view)
        {
            _items = Seltabex.Ui.Lib.SourceListLib<ViewDataGridColumnUi>.CreateFromList(ViewDataGridColumnUi.Create(columns));
            _view = view;

            CloseOkCmd = ReactiveCommand.Create((Unit p) =>
            {
                _view.Close(true);
            });

            // Restores every wrapper to its default visibility; each IsVisible change refreshes
            // the second subscription in OnActivated, which then disables the reset button.
            ResetCmd = ReactiveCommand.Create((Unit p) =>
            {
                foreach (ViewDataGridColumnUi item in _items.Items)
                {
                    item.IsVisible = item.IsVisibleDefault;
                }    
            });
        }

        protected override void OnActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            _items.Connect()
                .Bind(Items)
                .Subscribe()
                .DisposeWith(disposables);

            // AutoRefresh turns each wrapper's IsVisible change into a refresh, so the filter adds
            // or removes that item and emits a change set; any change set triggers the
            // recomputation below.
            _items.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Filter(p => p.IsVisible)
                .Subscribe(p =>
                {
                    // Checks all items, not just the filtered visible ones. For example, if a
                    // column is visible by default and the user hides it, its IsDefaultState
                    // becomes false and the button is enabled.
                    IsDefaultButtonEnabled = _items.Items.Any(i => i.IsDefaultState == false);
                });
        }
    }

    public class ViewDataGridColumnUi : ReactiveObject
    {
        [Reactive] public bool IsVisible { get; set; }

        public string PropertyName { get; set; }
        public string Header { get; set; }
        public bool IsVisibleDefault { get; set; }

        /// <summary>
        /// Computed on each read and raises no change notification itself, so it is only
        /// re-evaluated when something such as the subscription above asks for it.
        /// </summary>
        public bool IsDefaultState
        {
            get
            {
                return IsVisible == IsVisibleDefault;
            }
        }

        public ViewDataGridColumnUi(DbColumn dbColumn)
        {
            PropertyName = dbColumn.PropertyName;
            Header = dbColumn.Header;
            IsVisible = dbColumn.IsVisible;
            IsVisibleDefault = dbColumn.IsVisibleDefault;
        }

        /// <summary>
        /// Keeps the input order; an empty list gives an empty result.
        /// </summary>
        public static List<ViewDataGridColumnUi> Create(List<DbColumn> list)
        {
            List<ViewDataGridColumnUi> results = new List<ViewDataGridColumnUi>();

            foreach (DbColumn item in list)
            {
                results.Add(new ViewDataGridColumnUi(item));
            }

            return results;
        }
    }
}
