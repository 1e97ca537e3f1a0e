/*
 * Builds a property-by-property table for one record type, with values from one or two records of
 * that type. Each public property declared directly on Type that carries a Description attribute
 * becomes one row. Each row holds the property's value from the record found under PrimaryKeyV4
 * and, when PrimaryKeyV6 is set, from the record found under that key. CreateDataTable and
 * BeforeDisplay must agree on the column layout, so the description column sits at index 2 or 3
 * depending on whether a second key is set.
 */
using Description = Diag.Database.Description;
using Seltabex.Database;
using System.Data;
using System.Reflection;
using Diag.Database;


namespace Diag.Document.Product.Network
{
    [Serializable]
    public sealed class NetProtocolDataSource : DataSource
    {
        /// <summary>
        /// Record type whose properties are listed. It must be set before BeforeDisplay, which
        /// reflects over it.
        /// </summary>
        public Type Type { get; set; }
        /// <summary>
        /// Key of the first record looked up. It is also the header of the first value column.
        /// </summary>
        public string PrimaryKeyV4 { get; set; } = null!;
        /// <summary>
        /// Optional second key. When null or empty, there is no second lookup and no second value
        /// column.
        /// </summary>
        public string? PrimaryKeyV6 { get; set; } = null;

        
        public NetProtocolDataSource()
        {
        }

        public override DataTable BeforeDisplay(ISdFile sdFile)
        {
            DataTable dataTable = CreateDataTable();
            using IDbReader dbReader = sdFile.DbFile.GetDbReader();

            // The returned method is invoked as a static method (null target), with the reader and
            // a key as its two arguments.
            MethodInfo mi = DbRealmQuery.GetMiForFind(Type);
            object dbtableV4 = mi.Invoke(null, new object[] { dbReader, PrimaryKeyV4 });
            object? dbtableV6 = PrimaryKeyV6.IsNullOrEmpty() ? null : mi.Invoke(null, new object[] { dbReader, PrimaryKeyV6 });

            // The columns are Property, first value, optional second value and Description, so the
            // description index is 2 with one key and 3 with two.
            int index_of_description = PrimaryKeyV6.IsNullOrEmpty() ? 2 : 3;

            // Rows are sorted by property name because GetProperties returns no guaranteed order.
            foreach (PropertyInfo propertyInfo in Type.GetProperties().OrderBy(p => p.Name))
            {
                // Inherited properties are skipped, so only members declared on Type itself get
                // rows.
                if (Type.FullName != propertyInfo.DeclaringType?.FullName)
                    continue;

                object[] attributes = propertyInfo.GetCustomAttributes(typeof(Description), false);
                if (attributes.Length <= 0)
                    continue;

                // Only the first Description attribute on a property is used.
                string description = (attributes[0] as Description)?.Value!;
                DataRow dataRow = dataTable.NewRow();
                dataRow[0] = propertyInfo.Name;
                // A record that was not collected, such as the IPv6 one, leaves its column empty.
                dataRow[1] = dbtableV4 == null ? null : propertyInfo.GetValue(dbtableV4)?.ToString();

                if (index_of_description == 3)
                {
                    dataRow[2] = dbtableV6 == null ? null : propertyInfo.GetValue(dbtableV6)?.ToString();
                }


                dataRow[index_of_description] = description;
                dataTable.Rows.Add(dataRow);
            }

            return dataTable;
        }

        private DataTable CreateDataTable()
        {
            DataTable dt = new DataTable("NetProtocolDataSource");
            dt.Columns.Add(new DataColumn("Property", typeof(string)));
            dt.Columns.Add(new DataColumn(PrimaryKeyV4, typeof(string)));
            if (!PrimaryKeyV6.IsNullOrEmpty())
            {
                dt.Columns.Add(new DataColumn(PrimaryKeyV6!, typeof(string)));
            }
            dt.Columns.Add(new DataColumn("Description", typeof(string)));
            return dt;
        }
    }
}
