/*
 * Builds the view model for one fact. Init writes a product, fact, status, impact and
 * recommendation summary twice: as name-value rows in Items and as tab-separated text. It then
 * either turns the fact's checks into a tree of SdFactCheckUi nodes or creates an SdDataGridVm
 * that is handed this object as its table source. Init must run before activation, because
 * OnActivated reads the fact and connects the private source list of nodes, sorted, to the bound
 * SdFactChecks collection. The expand, collapse and copy commands are created only on activation,
 * so they are null until then. CreateDataTable supplies the grid's table either from the fact's
 * own table JSON or from one row per top-level check.
 */
using Seltabex.Ui.CustomControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Windows;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Ui.Lib;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Seltabex.Ui.Lib;
using static Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Ui.CustomControls
{
    public class FactVm : ViewModel, ICreateDataTable
    {
        private SdFact _sdFact;
        private string _productTitle;
        private ISdFile _sdFile;
        /// <summary>
        /// Holds the summary text built in Init; CopyToClipboard starts from it, so Init must have
        /// run before a copy.
        /// </summary>
        private StringBuilder _textDoc;
        public IObservableCollection<UiNameValue> Items { get; } = new ObservableCollectionExtended<UiNameValue>();
        public IObservableCollection<SdFactCheckUi> SdFactChecks { get; } = new ObservableCollectionExtended<SdFactCheckUi>();
        public string ViewPath { get => string.Empty; }

        public bool HasEncryptedColumns { get => false; }

        [Reactive]
        public SdDataGridVm SdDataGridVm { get; set; }

        [Reactive]
        public bool IsTreeView { get; set; }

        public ReactiveCommand<Unit, Unit> CloseAllCmd { get; set; }
        public ReactiveCommand<Unit, Unit> ExpandAllCmd { get; set; }

        public ReactiveCommand<Unit, Unit> CopyToClipboardCmd { get; set; }

        /// <summary>
        /// Filled by Init in tree mode; OnActivated projects it, sorted, into SdFactChecks for the
        /// view.
        /// </summary>
        private SourceList<SdFactCheckUi> _sdFactChecks = new SourceList<SdFactCheckUi>();
        public void Init(SdFact sdFact, ISdFile sdFile)
        {
            _sdFact = sdFact;
            _sdFile = sdFile;
            _textDoc = new StringBuilder();

            // All summary rows share one label width: 75 when a recommendation is present, else
            // 55.
            GridLength gridLength = _sdFact.Recommendation.IsNullOrEmpty() ? new GridLength(55) : new GridLength(75);

            _productTitle = _sdFile.DbFile.DbData.ProductName.GetProductTitle(_sdFact.ProductShortName);
            Items.Add(new UiNameValue("Product", _productTitle) { Width = gridLength });
            _textDoc.AppendLine("Product" + "\t" + _productTitle);

            Items.Add(new UiNameValue("Fact", _sdFact.Fact) { Width = gridLength });
            _textDoc.AppendLine("Fact" + "\t" + sdFact.Fact);

            Items.Add(new UiNameValue("Status", _sdFact.StatusAsText) { Width = gridLength });
            _textDoc.AppendLine("Status" + "\t" + sdFact.StatusAsText);

            // Impact and Recommend rows appear in Items and in the copied text only when their
            // values are non-empty, while Product, Fact and Status rows are always added.
            if (!_sdFact.Impact.IsNullOrEmpty())
            {
                Items.Add(new UiNameValue("Impact", _sdFact.Impact) { Width = gridLength });
                _textDoc.AppendLine("Impact" + "\t" + sdFact.Impact);
            }

            if (!_sdFact.Recommendation.IsNullOrEmpty())
            {
                Items.Add(new UiNameValue("Recommend", _sdFact.Recommendation) { Width = gridLength });
                _textDoc.AppendLine("Recommend" + "\t" + sdFact.Recommendation);
            }

            IsTreeView = _sdFact.DisplayType == DisplayType.Tree;
            if (IsTreeView)
            {
                foreach (var sdFactCheck in sdFact.SdFactChecks)
                {
                    // Checks that carry table JSON become SdFactCheckWithTableUi nodes so they
                    // also hold a table; the rest are plain nodes, and each node builds its own
                    // children.
                    if (sdFactCheck.DbTableJson.IsNullOrEmpty())
                    {
                        _sdFactChecks.Add(new SdFactCheckUi(sdFactCheck, sdFile.Version));
                    }
                    else
                    {
                        _sdFactChecks.Add(new SdFactCheckWithTableUi(sdFactCheck, sdFile.Version));
                    }   
                }
            }
            else // Grid view
            {
                SdDataGridVm = new SdDataGridVm(this);
            }
        }

        public DataTable CreateDataTable(string name)
        {
            // This call runs before DbTableJson is tested; its return value is not used here, and
            // CreateDataTableFromFactTable calls it again.
            _sdFact.GetDbTableJson(_sdFile.Version);
            if (!_sdFact.DbTableJson.IsNullOrEmpty())
            {
                return CreateDataTableFromFactTable(name);
            }
            else
            {
                return CreateDataTableFromFactChecks(name);
            }
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            IsTreeView = _sdFact.DisplayType == DisplayType.Tree;

            // Connect replays every item already in the source list, so clearing first keeps a
            // repeated activation from adding the nodes twice.
            SdFactChecks.Clear();
            // Nodes are ordered by StatusInt descending, then Fact ascending: statuses 2, 0, 2
            // with facts B, A, A come out as (2, A), (2, B), (0, A). Batches larger than the
            // thresholds (50 for the sort, 25 for the binding) arrive as a reset rather than one
            // change at a time.
            _sdFactChecks.Connect()
                .Sort(
                    SortExpressionComparer<SdFactCheckUi>.Descending(p => p.StatusInt).ThenByAscending(p => p.Fact), 
                    SortOptions.None, 
                    null, 
                    null, 
                    50)
                .Bind(SdFactChecks, resetThreshold: 25)
                .Subscribe()
                .DisposeWith(disposables);

            CloseAllCmd = ReactiveCommand.Create<Unit>(_ =>
            {
                SetIsExpanded(false);
            });

            ExpandAllCmd = ReactiveCommand.Create<Unit>(_ =>
            {
                SetIsExpanded(true);
            });


            CopyToClipboardCmd = ReactiveCommand.Create<Unit>(_ =>
            {
                CopyToClipboard();
            });
        }

        private void SetIsExpanded(bool isExpanded)
        {
            SetIsExpanded(isExpanded, _sdFactChecks.Items);
        }

        /// <summary>
        /// Walks the tree depth first, so every node and all its descendants, at any depth, get the
        /// same value.
        /// </summary>
        private void SetIsExpanded(bool isExpanded, IEnumerable<SdFactCheckUi> sdFactCheckUis)
        {
            foreach (var sdFactCheckUii in sdFactCheckUis)
            {
                sdFactCheckUii.IsExpanded = isExpanded;
                SetIsExpanded(isExpanded, sdFactCheckUii.SdFactCheckUis);
            }
        }

        private DataTable CreateDataTableFromFactChecks(string name)
        {
            var dataTable = CreateColumnDataTable(name);

            foreach (var sdFactCheck in _sdFact.SdFactChecks)
            {
                // Only top-level checks become rows, so nested checks are left out. Indices 0 to 4
                // must match the column order in CreateColumnDataTable.
                var dataRow = dataTable.NewRow();
                
                dataRow[0] = sdFactCheck.StatusAsText;
                dataRow[1] = sdFactCheck.State;
                dataRow[2] = sdFactCheck.Fact;
                dataRow[3] = sdFactCheck.Data;
                dataRow[4] = sdFactCheck.DataSource;

                dataTable.Rows.Add(dataRow);
            }

            return dataTable;
        }

        private DataTable CreateDataTableFromFactTable(string name)
        {
            var dbTable = _sdFact.GetDbTableJson(_sdFile.Version);
            return DbExtensions.Convert(dbTable, name);
        }

        private DataTable CreateColumnDataTable(string name)
        {
            DataTable dataTable = new DataTable(name){
                Columns =
                {
                    new DataColumn("Status", typeof(string)).SetDbColumn(new DbColumn("Status", "Status", true)),
                    new DataColumn("State", typeof(string)).SetDbColumn(new DbColumn("State", "State", true)),
                    new DataColumn("Fact", typeof(string)).SetDbColumn(new DbColumn("Fact", "Fact", true)),
                    new DataColumn("Data", typeof(string)).SetDbColumn(new DbColumn("Data", "Data", true)),
                    new DataColumn("DataSource", typeof(string)).SetDbColumn(new DbColumn("DataSource", "Data Source", true)),                  
                },
            };

            return dataTable;
        }

        private void CopyToClipboard()
        {
            // Works on a copy, so repeated clipboard copies never append to _textDoc itself.
            var textDoc = new StringBuilder(_textDoc.ToString());

            // Iterates the sorted, bound collection, so the text follows the on-screen order; each
            // node's ToString adds its direct children.
            foreach (SdFactCheckUi sdFactCheckUi in SdFactChecks)
            {
                string factText = sdFactCheckUi.ToString();
                if (!factText.IsNullOrEmpty())
                {
                    textDoc.AppendLine(factText);
                }
            }

            SdClipboard.SetText(textDoc.ToString());
        }
    }
}
