/*
 * Backs a column filter: it collects the distinct values of one DataTable column as sorted
 * PickItems, lets the user narrow them by text and by selection state, and writes the chosen
 * values back into a query. Activation starts FillPickItems on a worker thread; once that
 * publishes the set and raises HasPickItems, a UI-thread subscription exposes the collection view
 * and hides the spinner. FilterItems installs a view filter and recomputes IsAllChecked, and both
 * commands call it after selections change. QueryAfterOk turns the current selection into filters
 * on the query object given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reactive;
using System.Reactive.Disposables;
using DynamicData.Kernel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Diag.QueryLang;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// View model used for filtering and picking values in a specific column
    /// </summary>
    public class FilteredColumnVm : RoutableViewModel, IPickSelection, IQueryViewModel
    {
        public bool IsSingleSelection { get; }
        /// <summary>
        /// Set by PickItem.IsSelected on each change: the item last selected, or null after a
        /// deselect; in single-selection mode it is the one selected item.
        /// </summary>
        public PickItem Selected { get; set; }

        private DataTable        _dataTable;
        private string           _columnName;
        private Diag.QueryLang.Query    _query;
        /// <summary>
        /// The SortedSet orders items by PickItem.CompareTo and drops items that compare equal, so
        /// rows "A", "B", "A" give two items and each distinct value appears once.
        /// </summary>
        private SortedSet<PickItem> _pickItems = new SortedSet<PickItem>();
        /// <summary>
        /// Guards the swap of _pickItems and HasPickItems between the worker fill and deactivation.
        /// </summary>
        private readonly object _fillLock = new object();

        [Reactive]
        public bool IsSpinnerVisible { get; set; } = true;
        
        [Reactive]
        public ICollectionView FilteredItems { get; set; }
        
        [Reactive]
        public bool HasPickItems { get; set; }

        [Reactive]
        public bool IsAllChecked { get; set; }
        public ReactiveCommand<Unit, Unit> IsAllCheckedCmd { get; set; }
        
        [Reactive]
        public bool IsSelected { get; set; } = true;

        public ReactiveCommand<Unit, Unit> IsSelectedCmd { get; set; }
        
        [Reactive]
        public bool IsNotSelected { get; set; } = true;
        
        [Reactive]
        public string FilterText { get; set; }

        /// <summary>
        /// Sets the filtering for Query based on selection in PickItem, return created Query with filtering
        /// </summary>
        /// <param name="logical"></param>
        /// <returns></returns>
        public Diag.QueryLang.Query QueryAfterOk(Diag.QueryLang.Query.LogicalType logical)
        {
            // reset query
            _query.ClearFilter();
            // The selected values are added in the set's sorted order.
            var selectedItems = new List<PickItem>(_pickItems).FindAll(p => p.IsSelected);
            foreach (var selectedItem in selectedItems)
            {
                _query.AddFilter(selectedItem.Item);
            }

            _query.Logical = logical;
            _query.UpdateTitle();
            // The same query instance passed to the constructor is returned, now changed in place,
            // not a new one.
            return _query;
        }

        public FilteredColumnVm(IScreen             hostScreen
                                , DataTable         dataTable
                                , string            columnName
                                , Diag.QueryLang.Query query) : base(hostScreen)
        {
            _dataTable  = dataTable;
            _columnName = columnName;
            _query      = query;
            /*
             * 1. Check if the Query is of type \is", then it needs to be just one selection!
             */
            IsSingleSelection = _GetIsSingleSelection();
        }

        /// <summary>
        /// Filtering the PickItems List based on the entered text in FilterText and SelectedValues =>item.IsSelected or ItemIsNotSelected 
        /// </summary>
        public void FilterItems()
        {
            // The default view of a collection is shared per source, so this is the same view
            // exposed as FilteredItems as long as _pickItems has not been replaced.
            var view = CollectionViewSource.GetDefaultView(_pickItems);

            if (string.IsNullOrEmpty(FilterText))
            {
                view.Filter = o =>
                {
                    var d = (PickItem) o;
                    if (!_IsDisplayedBySelected(d))
                        return false;

                    return true;
                };
            }
            else
            {
                // The predicate reads FilterText each time the view evaluates it; matching is a
                // case-insensitive substring test, so filter "ab" keeps "XaBc" but not "a b".
                view.Filter = o =>
                {
                    var d = (PickItem) o;
                    if (!_IsDisplayedBySelected(d))
                        return false;

                    return d.Title.ToLower().Contains(FilterText.ToLower());
                };
            }

            // Check if All selected and set ALL to True
            var enumerator = view.GetEnumerator();
            // Only items passing the filter are enumerated, so IsAllChecked reflects the visible
            // items; an empty view leaves it true.
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current as PickItem;
                if (item != null && !item.IsSelected)
                {
                    IsAllChecked = false;
                    return;
                }
            }

            IsAllChecked = true;
        }

        /// <summary>
        /// Getting the information for FilteredColumn View and create PickItems
        /// </summary>
        /// <param name="disposables"></param>
        protected override void OnActivated(CompositeDisposable disposables)
        {
            // HasPickItems is set on the worker thread, so the reaction is moved to the UI thread
            // before it touches the view.
            this.WhenAnyValue(p => p.HasPickItems)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Where(p => p == true)
                .Subscribe(p =>
                {
                    FilteredItems   = CollectionViewSource.GetDefaultView(_pickItems);
                    IsSpinnerVisible = false;
                })
                .DisposeWith(disposables);
            
            // The two-way binding has already written the checkbox state to IsAllChecked, so every
            // visible item is set to match; items hidden by the filter keep their state.
            IsAllCheckedCmd = ReactiveCommand.Create<Unit>(p =>
            {
                // IsAllChecked was changed
                var enumerator = CollectionViewSource.GetDefaultView(_pickItems).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current is PickItem item)
                        item.IsSelected = IsAllChecked;
                }

                FilterItems();
            }).DisposeWith(disposables);

            IsSelectedCmd = ReactiveCommand.Create<Unit>((p) =>
            {
                // something was changed
                FilterItems();
            }).DisposeWith(disposables);

            // Fills on a thread-pool thread so a large table does not block the UI; the spinner
            // stays until HasPickItems turns true.
            Task.Run(FillPickItems);

        }

        protected override void OnDeactivation()
        {
            // Same lock as the commit in FillPickItems, so a fill and this reset never interleave;
            // resetting HasPickItems to false lets the next activation's fill publish again.
            lock (_fillLock)
            {
                FilteredItems = null;
                _pickItems?.Clear();
                _pickItems    = new SortedSet<PickItem>();
                HasPickItems  = false;
                IsSpinnerVisible = true;
            }
        }

        /// <summary>
        /// Returns if the IQuery type is => Is - meaning, only one selection
        /// </summary>
        /// <returns></returns>
        private bool _GetIsSingleSelection()
        {
            // disable ALL Checkbox in ListView
            var t = _query.GetType();
            // Exact type check, so only Is itself, not a subclass of it, makes the column
            // single-selection.
            if(t == typeof(Diag.QueryLang.Is))
                return true;
            return false;
        }

        /// <summary>
        /// Getting The values from DataGrid Source based on the column name 
        /// </summary>
        private void FillPickItems()
        {
            var dataColumn = _dataTable.Columns[_columnName];
            var pickItems = new SortedSet<PickItem>();
            foreach (DataRow row in _dataTable.Rows)
            {
                // Each row's cell becomes an item; a value that is not IComparable becomes null
                // through the as cast, and all such values collapse into one null item.
                var pickItem = new PickItem(row[dataColumn.Ordinal] as IComparable, this);
                pickItems.Add(pickItem);
            }
            lock (_fillLock)
            {
                // If a fill has already been published since the last deactivation, this result is
                // dropped and does not replace the set the view shows.
                if (HasPickItems)
                    return;
                _pickItems   = pickItems;
                HasPickItems = true;
            }
        }
        
        /// <summary>
        /// Selected items show only while IsSelected is on and unselected ones only while
        /// IsNotSelected is on; both start true, so all items show.
        /// </summary>
        private bool _IsDisplayedBySelected(PickItem item)
            => item.IsSelected ? IsSelected : IsNotSelected;

    }
}
