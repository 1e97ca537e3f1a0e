/*
 * Shows a data grid of facts and opens a detail window when a row is double-clicked. The view
 * takes its FactsVm from whatever DataContext it is given, either a FactsTabVm or a FactsVm
 * itself. It binds the view model's grid model to the inner grid. On double-click, FactsVm uses
 * the row's id to load the SdFact from the user's database and shows it in a ShowFact window.
 */
using Seltabex.Ui.CustomControls;
using System;
using System.Data;
using System.Reactive.Disposables;
using System.Windows;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Ui.Dialogs;
using Diag.Ui.Pages;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Wpf;
using Splat;

namespace Diag.Ui.CustomControls
{
    public partial class Facts
    {
        public Facts()
        {
            InitializeComponent();
            DataContextChanged += ViewDataContextChanged;

            this.WhenActivated(disposables =>
            {
                this.Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGrid.DataContext).DisposeWith(disposables);
            });
        }
        
        private void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Once the DataContext becomes null the handler detaches itself, so later DataContext
            // changes no longer update ViewModel.
            if (DataContext == null)
            { 
                DataContextChanged              -= ViewDataContextChanged;
                return;
            }

            if (DataContext is FactsTabVm factsTabVm)
            {
                ViewModel                       = factsTabVm.FactsVm;
            }
            else
            {
                // A DataContext of any other type leaves ViewModel as it was.
                if (DataContext is FactsVm factsVm )
                {
                    ViewModel   = factsVm;
                }
            }
        }

        private void OnDataRowDoubleClick(object sender, EventArgs e)
        {
            // Only DataRow senders are handled; any other sender is ignored.
            if (sender is not DataRow dataRow)
            {
                return;
            }

            ViewModel!.DataRowDoubleClick(dataRow);
        }
    }


    public class FactsVm : ViewModel
    {
        /// <summary>
        /// Kept so each double-click can open a new database reader.
        /// </summary>
        private     UserData    _userData;

        [Reactive]
        public SdDataGridVm?       SdDataGridVm    { get; set; }

        public FactsVm(UserData userData, Script.ViewFacts viewFacts)
        {
            _userData       = userData;
            // The grid's rows come from a FactsDataTable built for this user's data and the given
            // view selection.
            SdDataGridVm    = new SdDataGridVm(new FactsDataTable(userData, viewFacts));
        }

        protected override void OnActivated(CompositeDisposable disposables) { }

        public void DataRowDoubleClick(DataRow dataRow)
        {
            using (IDbReader dbReader = _userData.DbFile.GetDbReader())
            {
                // The fact's id is read from column index 4 of the clicked row.
                string?   id      = dataRow[4] as string;
                SdFact? sdFact    = dbReader.Find<SdFact>(id!);

                if (sdFact == null)
                {
                    MessageBox.Show("Unable to find the SdFact with ID: " + id);
                    return;
                }

                ShowFact fact = new ShowFact();

                // The window gets a clone, not the object returned by the reader, which is
                // disposed when this using block ends.
                fact.ViewModel.Init(sdFact.Clone(), _userData);
                fact.Show();
            }
       }
    }
}
