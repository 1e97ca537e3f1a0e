/*
 * Concrete document elements and the data sources that supply their tables. A Chart gets its rows
 * from a DataSource in one of two hooks: BeforeSerialize builds the table and drops the source
 * when the source asks for it, and BeforeDisplay builds a table only if none exists yet. Load and
 * LoadResource grow the tree at run time by filling their own Items, and they are found through
 * Element.Find. ReportDataTable collects status rows and reports the largest Status.
 * SetVarFromFirst stores a database value in the variable dictionary that Element shares across
 * all elements.
 */
using Description = Diag.Database.Description;
using Seltabex.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using Diag.Script;

namespace Diag.Document
{
    [Serializable]
    public sealed class Anchor : Text
    {
        public Anchor()
        {
        }

        public Anchor(string anchorName, string text) : base(text) => AnchorName = anchorName;

        public string AnchorName { get; set; }
    }

    public class Block : TextStyle
    {
        public Color BorderBrushColor { get; set; }
        public Thickness BorderThickness { get; set; }
        public bool BreakColumnBefore { get; set; }
        public bool BreakPageBefore { get; set; }
        public WrapDirection ClearFloaters { get; set; }
        public FlowDirection FlowDirection { get; set; }
        public bool IsHyphenationEnabled { get; set; }
        public double LineHeight { get; set; } = double.NaN;
        public LineStackingStrategy LineStackingStrategy { get; set; }
        public Thickness Margin { get; set; }
        public Thickness Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    [Serializable]
    [Portable.Xaml.Markup.ContentProperty("DataSource")]
    public class Chart : Element, IBeforeDisplay, IBeforeSerialize
    {
        public ChartKind Kind { get; set; }
        public string Title { get; set; }
        public List<ChartPoint> Points { get; set; } = new List<ChartPoint>();

        private DataTable _DataTable;
        /// <summary>
        /// Assigning a table switches its remoting format to binary; null is stored as given.
        /// </summary>
        public DataTable DataTable
        {
            get { return this._DataTable; }
            set
            {
                this._DataTable = value;
                if (this._DataTable != null)
                {
                    this._DataTable.RemotingFormat = SerializationFormat.Binary;
                }
            }
        }
        public DataSource DataSource { get; set; }

        /// <summary>
        /// A table that already exists, for example one built in BeforeSerialize, is not rebuilt.
        /// Otherwise the source is asked, and the base DataSource returns null.
        /// </summary>
        public void BeforeDisplay(ISdFile sdFile)
        {
            if (DataTable == null && DataSource != null)
                DataTable = DataSource.BeforeDisplay(sdFile);
        }

        /// <summary>
        /// Runs only for sources flagged IsCreatedBeforeSerialize. The source is then dropped, so
        /// afterwards the chart holds only the built table and BeforeDisplay has nothing to rebuild
        /// from.
        /// </summary>
        public void BeforeSerialize(ISdFile sdFile)
        {
            if (DataSource == null || !DataSource.IsCreatedBeforeSerialize) return;
            DataTable = DataSource.BeforeSerialize(sdFile);
            DataSource = null;
        }

        public enum ChartKind
        {
            Pie3D,
            Bar
        }

        /// <summary>
        /// Charts default to Word output only, so IsDisplayed accepts only settings whose Output
        /// bits fall within that flag. The two-argument constructor chains here to keep this
        /// default.
        /// </summary>
        public Chart() => Output = Output.WordDocument;

        public Chart(ChartKind kind, string title) : this()
        {
            Kind = kind;
            Title = title;
        }

        public void Add(string label, double value) =>
            Points.Add(new ChartPoint { Label = label, Value = value });
    }

    [Serializable]
    public sealed class ChartPoint
    {
        public string Label { get; set; }
        public double Value { get; set; }
    }

    [Serializable]
    [System.Text.Json.Serialization.JsonPolymorphic(UnknownDerivedTypeHandling =
        System.Text.Json.Serialization.JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor)]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(DataSource),
        typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(DataSource)}")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(DataSourceClass),
        typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(DataSourceClass)}")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(DataSourceRealm),
        typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(DataSourceRealm)}")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(DataSourceSdVar),
        typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(DataSourceSdVar)}")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(DataSourceXaml),
        typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.{nameof(DataSourceXaml)}")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(Product.Network.NetProtocolDataSource),
        typeDiscriminator: $"{nameof(Diag)}.{nameof(Document)}.NetProtocolDataSource")]
    public abstract class DataSource
    {
        /// <summary>
        /// Chart.BeforeSerialize reads this flag to decide whether the table is built at
        /// serialization instead of at display.
        /// </summary>
        public bool IsCreatedBeforeSerialize { get; set; }
        /// <summary>
        /// Each hook returns null unless a subclass overrides it.
        /// </summary>
        public virtual DataTable BeforeDisplay(ISdFile sdFile) => null;
        public virtual DataTable BeforeSerialize(ISdFile sdFile) => null;
        public virtual object GetValue(ISdFile sdFile) => null;
    }

    [Serializable]
    public class DataSourceClass : DataSource
    {
        public Type Type { get; set; }
        public string PrimaryKey { get; set; }
        public bool HasDescriptions { get; set; }

        /// <summary>
        /// Builds a property/value table for one record. A static finder resolved for Type is
        /// invoked with the reader and PrimaryKey. Each public property declared on the result's
        /// own runtime type, not inherited, becomes a row in name order: Name = "A" and Count = 3
        /// give (Count, 3) then (Name, A).
        /// </summary>
        public override DataTable BeforeDisplay(ISdFile sdFile)
        {
            var dataTable = CreateDataTable();
            using (var context = sdFile.DbFile.GetDbReader())
            {
                // The reader is open only inside this block, so every value is read before it
                // closes.
                var listOfValue = DbRealmQuery.GetMiForFind(Type).Invoke(null, new object[] {context, PrimaryKey});
                // The result is null when the record is missing, which yields an empty table.
                if (listOfValue == null) return dataTable;
                var propertyType = listOfValue.GetType();
                foreach (var propertyInfo in propertyType.GetProperties().OrderBy(p => p.Name))
                {
                    if (propertyType.FullName != propertyInfo.DeclaringType?.FullName)
                        continue;
                    var description = string.Empty;
                    // With descriptions on, a property lacking the Description attribute is left
                    // out entirely rather than given an empty description.
                    if (HasDescriptions)
                    {
                        var attributes = propertyInfo.GetCustomAttributes(typeof(Description), false);
                        if (attributes.Length == 0) continue;
                        description = (attributes[0] as Description)?.Value;
                    }

                    var row = dataTable.NewRow();
                    row[0] = propertyInfo.Name;
                    // A null property value is shown as an empty string.
                    row[1] = propertyInfo.GetValue(listOfValue)?.ToString() ?? string.Empty;
                    if (HasDescriptions) row[2] = description;

                    dataTable.Rows.Add(row);
                }
            }

            return dataTable;
        }

        /// <summary>
        /// BeforeDisplay writes cells by index, so the order matters: 0 holds the name, 1 the
        /// value, and 2 the description, which exists only when HasDescriptions is set.
        /// </summary>
        private DataTable CreateDataTable()
        {
            var dt = new DataTable(nameof(DataSourceClass));
            dt.Columns.Add(new DataColumn("Property", typeof(string)));
            dt.Columns.Add(new DataColumn("Value", typeof(string)));
            if (HasDescriptions)
                dt.Columns.Add(new DataColumn("Description", typeof(string)));
            return dt;
        }
    }

    [Serializable]
    public class DataSourceRealm : DataSource
    {
        public DbRealmQuery DbModelQuery { get; set; }

        /// <summary>
        /// Builds the table from the query, passing the file's database, its decryption key and a
        /// label naming the queried type.
        /// </summary>
        public override DataTable BeforeDisplay(ISdFile sdFile)
        {
            return DbModelQuery.CreateDataTable(sdFile.DbFile, sdFile.DecryptionKey,
                $"{nameof(DataSourceRealm)}: {DbModelQuery?.DbType?.Name}");
        }

        /// <summary>
        /// Identical to BeforeDisplay, so the same table results whichever point
        /// IsCreatedBeforeSerialize selects.
        /// </summary>
        public override DataTable BeforeSerialize(ISdFile sdFile)
        {
            return DbModelQuery.CreateDataTable(sdFile.DbFile, sdFile.DecryptionKey,
                $"{nameof(DataSourceRealm)}: {DbModelQuery?.DbType?.Name}");
        }
    }

    [Serializable]
    public class DataSourceSdVar : DataSource
    {
        public string Name { get; set; }

        /// <summary>
        /// Looks up the SdVar named Name through a short-lived reader and returns its Value, or
        /// null when no such variable exists.
        /// </summary>
        public override object GetValue(ISdFile sdFile)
        {
            using (var db = sdFile.DbFile.GetDbReader())
            {
                var tableOemVar = db.Find<SdVar>(Name);
                return tableOemVar?.Value;
            }
        }
    }

    [Serializable]
    [Portable.Xaml.Markup.ContentProperty(nameof(Rows))]
    public class DataSourceXaml : DataSource, IDataSourceColumns
    {
        public const string Null = "static.null";

        /// <summary>
        /// Marked NonSerialized, so binary serialization of this source omits the column and row
        /// definitions.
        /// </summary>
        [NonSerialized] private List<Column> _Columns;
        [NonSerialized] private List<Row> _Rows;

        /// <summary>
        /// Both lists start empty, so a source with no content yields a table with no columns and
        /// no rows.
        /// </summary>
        public DataSourceXaml()
        {
            Columns = new List<Column>();
            Rows = new List<Row>();
        }

        public List<Column> Columns
        {
            get => _Columns;
            set => _Columns = value;
        }

        public List<Row> Rows
        {
            get => _Rows;
            set => _Rows = value;
        }

        public override DataTable BeforeSerialize(ISdFile sdFile) => CreateDataTable(sdFile, true);

        public override DataTable BeforeDisplay(ISdFile sdFile) => CreateDataTable(sdFile, false);

        /// <summary>
        /// Columns are built first so each row can be filled by position. Both hooks call this, so
        /// the table has the same shape whichever one runs.
        /// </summary>
        private DataTable CreateDataTable(ISdFile sdFile, bool isBeforeSerialize)
        {
            var dataTable = new DataTable(nameof(DataSourceXaml));
            foreach (var column in Columns)
            {
                var dataColumn = new DataColumn(column.Name, column.Type);

                if (!column.Header.IsNullOrEmpty())
                    dataColumn.SetHeader(column.Header);


                // Applied after Header, so IsEmptyHeader overrides any Header value and also
                // blanks the caption.
                if (column.IsEmptyHeader)
                {
                    dataColumn.Caption = string.Empty;
                    dataColumn.SetHeader(string.Empty);
                }

                if (!column.Width.IsNullOrEmpty()) dataColumn.SetWidth(column.Width);

                dataTable.Columns.Add(dataColumn);
            }

            foreach (var row in Rows)
            {
                var dataRow = dataTable.NewRow();
                AddRow(dataTable.Columns, dataRow, row, sdFile, isBeforeSerialize);
                dataTable.Rows.Add(dataRow);
            }

            return dataTable;
        }

        private void AddDefault(DataTable dataTable, DataRow dtRow)
        {
            for (var i = 0; i < dataTable.Columns.Count; i++) dtRow[i] = DefaultValue(dataTable.Columns[i].DataType);
        }

        private void AddRow(DataColumnCollection columns, DataRow dtRow, Row row, ISdFile sdFile,
            bool isBeforeSerialize)
        {
            var i = 0;
            // Items map to columns by position, and a null item takes the column type's default. A
            // row with more items than there are columns throws on the index.
            foreach (var item in row)
            {
                var newItem = item ?? DefaultValue(columns[i].DataType);
                dtRow[i++] = newItem;
            }
        }

        /// <summary>
        /// Only non-nullable value types get a created instance, such as 0 for int or false for
        /// bool; reference types and types such as int? map to null.
        /// </summary>
        private object DefaultValue(Type type)
        {
            if (type.IsValueType && Nullable.GetUnderlyingType(type) == null) return Activator.CreateInstance(type);

            return null;
        }
    }

    public class Column
    {
        public string Name { get; set; }
        public string Header { get; set; }
        public TextStyle HeaderTextStyle { get; set; }
        public bool IsEmptyHeader { get; set; }
        public Type Type { get; set; }
        public string Width { get; set; }
    }

    public class Row : List<object>
    {
    }

    public class DocStatus : Element
    {
        public DocStatus()
        {
        }

        public DocStatus(Status status) => Status = status;

        public Status Status { get; set; }
    }

    [Serializable]
    [Portable.Xaml.Markup.ContentProperty("Test")]
    public class Finding : Element, IExecute
    {
        private Status _status;

        public ProductName.ProductShortName ProductShortName { get; set; }
        public Text ProductTitle { get; set; }
        public Paragraph Text { get; set; }
        public Paragraph Impact { get; set; }
        public Enums.DisplayAs DisplayAs { get; set; }
        public bool IsDisplayedIfOk { get; set; }
        public Paragraph Recommendation { get; set; }

        public Paragraph Notes { get; set; }

        public Status Status
        {
            get => _status;
            set => _status = value;
        }

        public Enums.LevelOfEffort LevelOfEffort { get; set; }
        public Element Tests { get; set; }
        public Text Title { get; set; }
        protected virtual string NoDataTitle { get; }
        protected virtual string ExecutionTitle { get; }

        public Finding() => DisplayAs = Enums.DisplayAs.Paragraph;

        /// <summary>
        /// The base finding does nothing and reports success; subclasses may override it.
        /// </summary>
        public virtual CmdResult Execute(ISdFile sdFile) => CmdResult.Ok();

        /// <summary>
        /// Title and the body paragraph are both replaced with the same text.
        /// </summary>
        protected void SetTitle(string title)
        {
            Title = new Text(title);
            Text = new Paragraph(new Text(title));
        }

        public void BeforeDisplay(ISdFile sdFile)
        {
            _ = Status;
        }

        public void BeforeSerialize(ISdFile sdFile)
        {
            _ = Status;
        }

        public static void BeforeDisplay(SdDoc sdDoc, Display display, Output output)
        {
            foreach (var finding in sdDoc.Find<Finding>(display).Where(p => p.Output.HasFlag(output)).Select(p => p))
            {
            }
        }

        /// <summary>
        /// Marks the finding as lacking data and retitles it with NoDataTitle, which is null unless
        /// a subclass supplies one.
        /// </summary>
        protected void SetNoData()
        {
            Status = Status.ErrorNoData;
            SetTitle(NoDataTitle);
        }

        public class Enums
        {
            public enum DisplayAs
            {
                TableOfContent,
                Paragraph
            }

            public enum LevelOfEffort
            {
                NotUsed,
                NotAvailable,
                Low,
                Medium,
                High
            }
        }
    }

    [Serializable]
    [Portable.Xaml.Markup.ContentProperty(nameof(Code))]
    public sealed class Load : Collection<Element>
    {
        public ILoad Code { get; set; }

        /// <summary>
        /// Each Load is found through Element.Find with Display.All, and its Code adds elements to
        /// that same Load. Code is cleared in finally, even after an exception, so a later call
        /// does nothing for these Loads. Find reads a Load's Items only after yielding it, so
        /// elements added here, including nested Loads, are visited in the same pass.
        /// </summary>
        public static void All(IDbFile dbFile, SdDoc sdDoc)
        {
            if (sdDoc.Items == null) return;

            foreach (var load in sdDoc.Find<Load>(Display.All).Select(p => p))
                try
                {
                    // We assume that the user has setup the checks so as to prevent 
                    // unconditional execution of the checks.
                    // If there is no data the execution can generate an exception (like null reference).
                    load?.Code?.AddTo(load);
                }
                catch (Exception e)
                {
                    // A failing Load is written to the log and the walk goes on with the next one.
                    LogFile.Current.Write($"Exception: {e}");
                }
                finally
                {
                    if (load != null)
                        load.Code = null;
                }
        }
    }

    [Serializable]
    public sealed partial class LoadResource : Collection<Element>
    {
        public string Dll { get; set; }
        public string File { get; set; }

        /// <summary>
        /// A loaded object that is not an SdDoc is appended if it is an Element and otherwise
        /// ignored. A loaded SdDoc first gives its styles to the host document, then has its own
        /// LoadResource items processed with the host, and finally its Items list replaces this
        /// element's Items.
        /// </summary>
        private void Add(IDbFile dbFile, SdDoc sdDoc, object loaded)
        {
            if (!(loaded is SdDoc loadedSdDoc))
            {
                if (loaded is Element element)
                    Items.Add(element);

                return;
            }

            AddStyles(sdDoc, loadedSdDoc);

            foreach (var loadResource in loadedSdDoc.Items.OfType<LoadResource>().Select(p => p))
                loadResource.From(dbFile, sdDoc);

            Items = loadedSdDoc.Items;
        }

        private void AddStyles(SdDoc sdDoc, SdDoc loadedSdDoc)
        {
            // Nothing is merged when there is no host or the loaded document has no Style. A host
            // without a Style takes the loaded one as it is; otherwise the loaded styles are
            // appended.
            if (sdDoc == null || loadedSdDoc.Style == null) return;

            if (sdDoc.Style == null)
            {
                sdDoc.Style = loadedSdDoc.Style;
                return;
            }

            sdDoc.Style.Items.AddRange(loadedSdDoc.Style.Styles);
        }

        /// <summary>
        /// Same walk as Load.All but without a catch, so an exception from one resource stops the
        /// rest.
        /// </summary>
        public static void All(IDbFile dbFile, SdDoc sdDoc)
        {
            if (sdDoc.Items == null) return;

            foreach (var loadResource in sdDoc.Find<LoadResource>(Display.All).Select(p => p))
                loadResource.From(dbFile, sdDoc);
        }
    }

    [Serializable]
    [TypeConverter(typeof(ParagraphConverter))]
    [Portable.Xaml.Markup.ContentProperty(nameof(Items))]
    public class Paragraph : Block
    {
        [NonSerialized] private string _String = string.Empty;

        public float LineSpacingBefore { get; set; }
        public List<Element> Items { get; set; } = new List<Element>();
        public bool KeepTogether { get; set; }
        public bool KeepWithNext { get; set; }
        public int MinOrphanLines { get; set; }
        public int MinWidowLines { get; set; }
        public double TextIndent { get; set; } = double.NaN;

        /// <summary>
        /// Assigning appends a new Text item instead of replacing content, so setting it twice
        /// leaves two items. Reading returns the backing field, which assignment does not change.
        /// </summary>
        public string String
        {
            get => _String;
            set => Items.Add(new Text(value));
        }

        public Paragraph()
        {
        }

        public Paragraph(string text) => Items.Add(new Text(text));

        public Paragraph(Element element) => Items.Add(element);

        /// <summary>
        /// Lets TypeDescriptor turn a string into a one-Text Paragraph, which Element.SetValue uses
        /// for style values aimed at Paragraph properties; null gives null.
        /// </summary>
        private class ParagraphConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
                sourceType == typeof(string);

            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                object value)
            {
                if (value == null) return null;
                return new Paragraph(value.ToString());
            }
        }

        /// <summary>
        /// Lets a string stand where a Paragraph is expected, giving the same one-Text paragraph.
        /// </summary>
        public static implicit operator Paragraph(string v) => new Paragraph(v);

        /// <summary>
        /// Puts the element ahead of all existing items; does nothing if Items has been set to
        /// null.
        /// </summary>
        public void InsertFirst(Element element)
        {
            var items = Items;
            if (items == null) return;
            items.Insert(0, element);
        }

        /// <summary>
        /// Joins each item's ToString with no separator.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var item in Items) sb.Append(item);

            return sb.ToString();
        }
    }

    public sealed class ReportDataTable : IDisposable
    {
        private DataTable _dataTable;
        private bool _disposed;
        private string _name;

        /// <summary>
        /// The column order is fixed, Status then Information, because AddRow and both readers
        /// address cells by index.
        /// </summary>
        public ReportDataTable(string name)
        {
            _name = name;
            var list = new List<DbColumn>{
                new DbColumn(nameof(Status), typeof(Status)),
                new DbColumn("Information", typeof(string))
            };
            _dataTable = list.CreateDataTable(name);
        }

        public void AddRow(Status status, string information)
        {
            var row = _dataTable.NewRow();
            row[0] = status;
            row[1] = information;
            _dataTable.Rows.Add(row);
        }

        /// <summary>
        /// Sorts the table's default view by Status descending and reads the first row of a copy.
        /// The result is the largest Status value present, or ErrorNoData for an empty table. The
        /// sort stays set on the default view afterwards.
        /// </summary>
        public Status WorstStatus()
        {
            _dataTable.DefaultView.Sort = $"{nameof(Status)} DESC";
            using (var dt = _dataTable.DefaultView.ToTable($"{_name}_1"))
            {
                var status = dt.Rows.Count == 0 ? Status.ErrorNoData : (Status) dt.Rows[0].ItemArray[0];
                dt.Clear();

                return status;
            }
        }

        /// <summary>
        /// Returns a new table, owned by the caller, holding the rows in descending Status order,
        /// and sets status from its first row or to ErrorNoData when empty. The internal table is
        /// cleared and disposed here, so rows added earlier are gone for later calls on this
        /// instance.
        /// </summary>
        public DataTable OrderByStatus(out Status status)
        {
            _dataTable.DefaultView.Sort = $"{nameof(Status)} DESC";
            var dt1 = _dataTable.DefaultView.ToTable($"{_name}_1");
            var columns = new List<DbColumn>
                {new DbColumn(nameof(Status), typeof(Status)), new DbColumn("Information", typeof(string))};
            var dt2 = columns.CreateDataTable($"{_name}_2");
            foreach (DataRow r in dt1.Rows)
            {
                var row = dt2.NewRow();
                row[0] = r[0];
                row[1] = r[1];
                dt2.Rows.Add(row);
            }

            dt1.Clear();
            dt1.Dispose();

            _dataTable.Clear();
            _dataTable.Dispose();

            status = dt2.Rows.Count == 0 ? Status.ErrorNoData : (Status) dt2.Rows[0][0];

            return dt2;
        }

        public void Dispose() => Dispose(true);

        /// <summary>
        /// Runs once thanks to _disposed; a table that OrderByStatus already disposed is cleared
        /// and disposed again here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                _dataTable?.Clear();
                _dataTable?.Dispose();
                _dataTable = null;
            }

            _disposed = true;
        }
    }

    public class SectionTitle : Block
    {
        public string Title { get; set; }
        public int Level { get; set; }
        public string BookmarkName { get; set; }
        public bool IsAppendix { get; set; }
        public bool Unnumbered { get; set; }

        public SectionTitle()
        {
        }

        public SectionTitle(string title) => Title = title;

        public SectionTitle(string title, int level)
        {
            Title = title;
            Level = level;
        }
    }

    public class SetVarFromFirst : Element, IBeforeSerialize, IBeforeDisplay
    {
        public string Name { get; set; }
        public Type DbClassType { get; set; }

        /// <summary>
        /// Both hooks run the lookup, so the stored variable is replaced each time either one runs
        /// and finds a cloneable first item.
        /// </summary>
        public void BeforeSerialize(ISdFile sdFile) => SetVar(sdFile);

        public void BeforeDisplay(ISdFile sdFile) => SetVar(sdFile);

        /// <summary>
        /// Only the first item of the query built for DbClassType counts. If it can be cloned, the
        /// clone is stored under Name in the variable dictionary shared by all elements; otherwise
        /// nothing is stored, and later items are never examined. An unresolved method, a
        /// non-queryable result or an empty result keeps any earlier value under Name.
        /// </summary>
        private void SetVar(ISdFile sdFile)
        {
            var miForAll = DbRealmQuery.GetMiForAll(DbClassType);
            if (miForAll == null) return;

            using (var db = sdFile.DbFile.GetDbReader())
            {
                if (!(miForAll.Invoke(null, new object[] {db, string.Empty, false}) is System.Linq.IQueryable query))
                    return;

                foreach (var item in query)
                {
                    if (item is IRealmCloneable i)
                        SetVariable(Name, i.CloneAsObject());
                    return;
                }
            }
        }
    }
}
