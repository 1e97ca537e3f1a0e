/*
 * Models a report table: column definitions, rows of elements, and display options such as styles,
 * grid lines, a title and flags for hiding the table. A table can be built from a DataTable. Its
 * columns are copied only when the DataTable carries column captions. Each cell becomes an
 * element: a nested DataTable becomes a nested Table, an existing Element is kept, a parsable
 * Status becomes DocStatus, and anything else becomes Text. The AddRow overloads wrap their input
 * into TableRow instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Diag.Database;

namespace Diag.Document {
    public class TableColumn {
        public string Caption { get; set; }
        /// <summary>
        /// Columns not built from a DataColumn keep Element as their type.
        /// </summary>
        public Type DataType { get; set; } = typeof(Element);
        public string ColumnName { get; set; }
        public string Width { get; set; }

        public TableColumn() { }

        public TableColumn(string columnName, bool isCaptionEmpty = false) {
            ColumnName = columnName;
            // With isCaptionEmpty the caption is the empty string, not null. Otherwise it repeats
            // the name, so new TableColumn("Size") gets the caption "Size".
            Caption = isCaptionEmpty ? string.Empty : ColumnName;
        }

        /// <summary>
        /// Chains to the name constructor and then overwrites its caption, so a null caption stays
        /// null.
        /// </summary>
        public TableColumn(string columnName, string caption) : this(columnName, false) {
            Caption = caption;
        }

        public TableColumn(DataColumn dataColumn) {
            Caption = dataColumn.Caption;
            ColumnName = dataColumn.ColumnName;
            DataType = dataColumn.DataType;

            // Status columns are typed as DocStatus, matching how the DataTable constructor wraps
            // their cells.
            if(dataColumn.DataType == typeof(Status))
                DataType = typeof(DocStatus);

            // Width stays null unless the column carries an extended width parameter.
            if(DataColumnExtendedParameter.HasWidth(dataColumn))
            {
                Width = DataColumnExtendedParameter.GetWidth(dataColumn);
            }
        }
    }
    public class Table : Element {
        /// <summary>
        /// Because these are flags, IfNoData | IfNoRows (value 3) combines both, and the default 0
        /// sets neither.
        /// </summary>
        [Flags]
        public enum DoNotDisplayType { IfNoData = 1, IfNoRows = 2};

        public List<TableColumn> TableColumns { get; set; } = new List<TableColumn>();
        public List<TableRow> TableRows { get; set; } = new List<TableRow>();
        public TextStyle HeaderStyle { get; set; }
        public TextStyle TextStyle { get; set; }
        public bool AlternateStyle { get; set; }
        public bool HasGridLines { get; set; }
        public float? LineSpacingBefore { get; set; }

        public DoNotDisplayType DoNotDisplay { get; set; }

        public Text Title { get; set; }
        public TextAlignment TitleAlignment { get; set; } = TextAlignment.Center;

        public Table() { }

        public Table(List<TableColumn> tableColumns) {
            TableColumns = tableColumns;
        }

        public Table(DataTable dt) {
            // Without captions TableColumns stays empty, but every row is still added below.
            if(DataColumnExtendedParameter.HasColumnCaptions(dt)) {
                foreach(DataColumn c in dt.Columns) {
                    TableColumns.Add(new TableColumn(c));
                }
            }
            // The column types are gathered once, so each cell can be matched by position to its
            // column's type.
            var types = new List<Type>();
            foreach(DataColumn c in dt.Columns) {
                types.Add(c.DataType);
            }

            foreach(DataRow dr in dt.Rows) {
                List<Element> list = new List<Element>();
                int index = 0;
                foreach(var obj in dr.ItemArray) {
                    // Nested table handled here
                    if(obj is DataTable ndt) {
                        list.Add(new Table(ndt));

                    } else if(obj is Element e) {
                        list.Add(e);
                    
                    } else if(types[index] == typeof(Status)) {
                        if(Enum.TryParse<Status>(obj.ToString(), out var status)) {
                            list.Add(new DocStatus(status));
                        } else {
                            list.Add(new Text(obj.ToString()));
                        }
                    } else {
                        // DBNull cells become empty Text, because DBNull.ToString() returns an
                        // empty string.
                        list.Add(new Text(obj.ToString()));
                    }
                    index++;
                }
                AddRow(list);
            }
        }

        public void AddRow(params Element[] items) {
            // When an array is passed directly, that same array becomes the row's storage rather
            // than a copy.
            TableRows.Add(new TableRow { Items = items });
        }

        public void AddRow(params string[] items) {
            var elements = new List<Element>();
            foreach(var s in items)
                elements.Add(new Text(s));
            TableRows.Add(new TableRow { Items = elements.ToArray() });
        }

        public void AddRow(List<Element> list) {
            // ToArray copies the list, so later changes to the list do not reach the row.
            TableRows.Add(new TableRow { Items = list.ToArray() });
        }
    }
    public class TableRow {
        public Element[] Items { get; set; }
    }
}
