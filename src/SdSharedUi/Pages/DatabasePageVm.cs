/*
 * Lists the tables of a collected Realm database and shows the rows of the chosen table in a data
 * grid. Construction reads the schema once, skips embedded types, sorts the rest by name and
 * selects the first. Each activation refreshes every table's row count through one newly opened
 * realm. Selecting a table builds a query over all of its properties and replaces SdDataGridVm
 * with a new grid view-model.
 */
using Seltabex.Ui.CustomControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using Diag.Database;
using Diag.Script;
using Diag.Ui.Lib;
using Realms;
using Realms.Schema;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Ui.CustomControls;
using Realms.Sync;
using Seltabex.Database;

namespace Diag.Ui.Pages
{
    public class DatabasePageVm : PageViewModel
    {
        /// <summary>The file type this page is for.</summary>
        public override SdFileType ForSdFileType => SdFileType.DalreLinDatabase;
        /// <summary>The width of the table list.</summary>
        [Reactive] public GridLength TableListViewWidth { get; set; }
        /// <summary>List of database tables.</summary>
        [Reactive] public List<ObjectSchemaItem> TableItems { get; set; }
        /// <summary>The selected table item.</summary>
        [Reactive] public ObjectSchemaItem ObjectSchemaItemSelected { get; set; }
        /// <summary>The table viewer view-model.</summary>
        [Reactive] public SdDataGridVm SdDataGridVm
        {
            get;
            set;
        }
        /// <summary>Constructor.</summary>
        public DatabasePageVm(UserData userData) : base(userData)
        {
            Id = "Database";
            Title = "Database";
            // Files without the DalreLin flag leave TableItems unset and nothing selected.
            if (userData.SdFileType.HasFlag(SdFileType.DalreLinDatabase) == false)
            {
                return;
            }
            TableItems = GetTableItems();
            if (TableItems.Count > 0)
            {
                // The first table is selected by default; an empty schema leaves no selection.
                ObjectSchemaItemSelected = TableItems[0];
            }
        }
        /// <summary>Activate Event.</summary>
        protected override void OnActivated(CompositeDisposable disposables)
        {
            UpdateCounts();
        }
        /// <summary>Get all the tables in the database.</summary>
        private List<ObjectSchemaItem> GetTableItems()
        {
            var items = new List<ObjectSchemaItem>();
            using (var realm = UserData.DbConfig.GetRealm())
            {
                // A null schema yields an empty list instead of an error.
                var objectSchemas = realm.Schema?.ToList();
                if (objectSchemas == null)
                {
                    return items;
                }
                var embeddedObjectType = typeof(EmbeddedObject);
                foreach (var objectSchema in objectSchemas)
                {
                    // Constructing an item resolves its CLR type and, for types that are not
                    // embedded, already counts their rows with this realm.
                    var item = new ObjectSchemaItem(objectSchema, realm, embeddedObjectType);
                    // don't add embedded objects
                    if (item.IsEmbeddedObject == false)
                    {
                        items.Add(item);
                    }
                }
            }
            // Sorted by table name, so the list order does not depend on the schema order.
            return items.OrderBy(p => p.Name).ToList();
        }
        /// <summary>Database table selected changed.</summary>
        public void OnTableItemSelectedChanged()
        {
            // A cleared selection leaves the current grid as it is.
            if (ObjectSchemaItemSelected == null)
            {
                return;
            }
            var dbColumns = new List<DbColumn>();
            foreach (var property in ObjectSchemaItemSelected.Properties)
            {
                // Every schema property becomes a column, and its name is passed for both name
                // arguments.
                dbColumns.Add(new DbColumn(property.Name, property.Name, true));
            }
            var dbQuery = new DbRealmQuery(ObjectSchemaItemSelected.Type, dbColumns);
            var viewDbDataGrid = new ViewDbDataGrid(ObjectSchemaItemSelected.Name, dbQuery);
            var dataTable = new DbDataTable(UserData.DbConfig, UserData.DecryptionKey, viewDbDataGrid);
            // Each selection replaces the grid view-model with a new one built on a fresh query.
            SdDataGridVm = new SdDataGridVm(dataTable);
        }
        /// <summary>Query the database for the counts of each table.</summary>
        private void UpdateCounts()
        {
            // One realm is opened for all of the counts and disposed when they are done.
            using (var realm = UserData.DbConfig.GetRealm())
            {
                foreach (var item in TableItems)
                {
                    item.UpdateCount(realm);
                }
            }
        }
    }
}
