/*
 * Builds the registry view of a lazily loaded explorer tree with a detail table. RegExpTreeItem
 * represents one registry key: its children are read from the database only when first requested.
 * A DummyChild placeholder marks keys that have subkeys so the tree can show an expander before
 * loading them. CreateDetails hands the key to a RegExpTreeDetail, which fills a four-column
 * DataTable with the key's subkeys followed by its values. The Name column shows an icon and text
 * through a template bound to ImageWithName's Source and Name properties.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Realms;
using Diag.Database;
using Diag.Database.Models.Win;

namespace Diag.Ui.CustomControls
{
    public class RegExpTreeDetail : ExpTreeDetail
    {
        private     WinRegKey?          _osRegKey;

        /// <summary>
        /// A constant string; it does not depend on the selected key.
        /// </summary>
        public override string          ViewPath     => "RegExpTreeDetail ViewPath";

        public RegExpTreeDetail(UserData userData, WinRegKey? osRegKey) : base(userData)
        {
            _osRegKey   = osRegKey;
        }

        public override DataTable CreateDataTable(string name)
        {
            // With no key, the empty parent id selects the top-level keys and any values whose
            // KeyId is empty, the same rule FillTopLevel uses.
            string          parentId        = _osRegKey == null ? string.Empty : _osRegKey.Id;
            DataTable       dataTable       = CreateDataTable();

            using (IDbReader dbReader = UserData.DbFile.GetDbReader())
            {
                // Subkeys are added before values, each group sorted by name, so keys always
                // appear above values.
                foreach (WinRegKey key in dbReader.All<WinRegKey>().Filter("ParentId == $0", parentId).OrderBy(p => p.Name))
                {
                    DataRow dataRow = dataTable.NewRow();

                    dataRow[0] = new ImageWithName("Directory.png", key.Name, UserData);
                    dataRow[1] = key.LastModified;
                    dataRow[2] = "Key";
                    // Keys have no value of their own, so the Value cell is empty.
                    dataRow[3] = string.Empty;

                    dataTable.Rows.Add(dataRow);
                }

                foreach (WinRegValue value in dbReader.All<WinRegValue>().Filter("KeyId == $0", parentId).OrderBy(p => p.Name))
                {
                    DataRow dataRow = dataTable.NewRow();

                    dataRow[0] = new ImageWithName("File.png", value.Name, UserData);
                    // Values carry no modification time, so DateTimeOffset.MinValue fills the
                    // column.
                    dataRow[1] = DateTimeOffset.MinValue;
                    dataRow[2] = value.Type;
                    dataRow[3] = value.Value;

                    dataTable.Rows.Add(dataRow);
                }

            }

            return dataTable;
        }

        private DataTable CreateDataTable()
        {
            // The table name uses the key's name, or Computer when the detail shows the root.
            string  computerName        = _osRegKey?.Name ?? "Computer";

            DataTable   dataTable = new DataTable("RegExpTreeDetail: " + computerName)
            {
                Columns =
                {
                    DataColumnExtendedParameter.SetDataTemplate(
                        DataColumnExtendedParameter.SetDbColumn(
                            new DataColumn("Name", typeof(ImageWithName)),
                            new DbColumn("Name", "Name", true)),CreateNameColumn()
                    ),
                    DataColumnExtendedParameter.SetDbColumn(
                        new DataColumn("LastModified", typeof(DateTimeOffset)),
                        new DbColumn("Last Modified", "LastModified", true)
                    ),
                    DataColumnExtendedParameter.SetDbColumn(
                        new DataColumn("Type", typeof(string)),
                        new DbColumn("Type", "Type", true)
                    ),
                    DataColumnExtendedParameter.SetDbColumn(
                        new DataColumn("Value", typeof(string)),
                        new DbColumn("Value", "Value", true)
                    )
                }
            };

            return dataTable;
        }

        private DataTemplate CreateNameColumn()
        {
            var     dataTemplate = new DataTemplate();

            // Create the StackPanel control.
            var     factoryStackPanel = new FrameworkElementFactory(typeof(StackPanel));
            factoryStackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            dataTemplate.VisualTree =   factoryStackPanel;

            // Declare and define the Image control.
            var     factoryIconImage        = new FrameworkElementFactory(typeof(Image));

            // A fixed 16x16 size keeps every icon the same size in the grid.
            factoryIconImage.SetValue(FrameworkElement.WidthProperty, 16.0);
            factoryIconImage.SetValue(FrameworkElement.HeightProperty, 16.0);
            // Source and Name (below) bind to the matching properties of the ImageWithName stored
            // in each row's Name cell.
            factoryIconImage.SetBinding(Image.SourceProperty, new Binding("Source"));

            // Add Image to StackPanel
            factoryStackPanel.AppendChild(factoryIconImage);

            // Declare and define the TextBlock control.
            var     factoryNameTextBlock = new FrameworkElementFactory(typeof(TextBlock));

            factoryNameTextBlock.SetBinding(TextBlock.TextProperty, new Binding("Name"));

            // Add TextBlock to StackPanel
            factoryStackPanel.AppendChild(factoryNameTextBlock);

            return dataTemplate;
        }
    }

    public class RegExpTreeItem : ExpTreeItem
    {
        private     WinRegKey   _osRegKey;

        /// <summary>
        /// Throws if the key is null.
        /// </summary>
        public override string          Path            => _osRegKey!.Path;


        public RegExpTreeItem(WinRegKey osRegKey)
        {
            _osRegKey   = osRegKey;
            Name        = _osRegKey.Name;
        }
        

        public override ExpTreeItem FillChildItems(IDbReader dbReader, UserData userData)
        {
            // Once loaded, the children are kept; expanding the node again does not requery the
            // database.
            if (IsItemsSet)
            { 
                return this;            
            }

            // Clearing removes the DummyChild placeholder before the real children are added.
            Items.Clear();

            foreach (WinRegKey key in dbReader.All<WinRegKey>().Filter("ParentId == $0", _osRegKey!.Id).OrderBy(p => p.Name))
            {
                // The key is frozen so the tree item does not hold a live object tied to this
                // reader.
                RegExpTreeItem  expTreeItem = new RegExpTreeItem(key.Freeze());

                // A child that has subkeys of its own gets a placeholder so it shows an expander;
                // its real children load when it is expanded. For example, a key with two subkeys
                // gets one DummyChild, while a leaf key gets none.
                if (dbReader.All<WinRegKey>().Any(p => p.ParentId == key.Id))
                {
                    expTreeItem.Items.Add(new DummyChild());
                }

                Items.Add(expTreeItem);
            }

            IsItemsSet     = true;

            return this;
        }

        public override ExpTreeItem FillTopLevel(IDbReader dbReader, UserData userData)
        {
            if (IsItemsSet)
            { 
                return this;            
            }

            Items.Clear();

            // The interpolation yields the query ParentId == '', matching keys with an empty
            // parent id, which are the roots.
            foreach (WinRegKey key in dbReader.All<WinRegKey>().Filter($"ParentId == '{string.Empty}'").OrderBy(p => p.Name))
            {
                RegExpTreeItem  expTreeItem = new RegExpTreeItem(key.Freeze());

                if (dbReader.All<WinRegKey>().Any(p => p.ParentId == key.Id))
                {
                    expTreeItem.Items.Add(new DummyChild());
                }

                Items.Add(expTreeItem);
            }

            return this;
        }

        public override ExpTreeDetail CreateDetails(UserData userData)
        {
            // The detail view lists this key's subkeys and values.
            return new RegExpTreeDetail(userData, _osRegKey);
        }
    }
}
