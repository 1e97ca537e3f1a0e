/*
 * Provides DataTable helpers for appending a row from positional values and for sorting by the
 * first Document.Status column. It also produces SHA-256 hex digests of strings, with lowercasing
 * first, either by choice or depending on whether the platform is Unix. All hashing shares one
 * hash instance guarded by a lock.
 */
using System.Data;
using System.Security.Cryptography;
using System.Text;
using Diag.Database.Models.DalreLin;

namespace Diag.Lib
{
    public static partial class ExtensionMethods
    {
        /// <summary>
        /// Items fill columns from index 0 in order, so passing more items than there are columns
        /// makes the row indexer throw.
        /// </summary>
        public static void AddRow(this DataTable dt, params object[] items)
        {
            DataRow row = dt.NewRow();
            int i = 0;
            foreach (object item in items)
            {
                row[i++] = item;
            }
            dt.Rows.Add(row);
        }

        public static DataTable OrderByStatus(this DataTable dt, string name, out Document.Status status)
        {
            string? statusColumnName = null;
            // The first column of type Document.Status is the one sorted on; any later ones are
            // ignored.
            foreach (DataColumn? dataColumn in dt.Columns)
            {
                if (dataColumn.DataType == typeof(Document.Status))
                {
                    statusColumnName = dataColumn.ColumnName;
                    break;
                }
            }

            // Without a status column the caller gets null and ErrorNoData, so the return value
            // must be checked.
            if (statusColumnName == null)
            {
                status = Document.Status.ErrorNoData;
                return null!;
            }

            // A descending sort puts the highest Status value first, so row 0 carries the overall
            // status.
            dt.DefaultView.Sort = statusColumnName + " DESC";
            DataTable dataTable = dt.DefaultView.ToTable(name + "_sortedByStatus");
            // An empty table also reports ErrorNoData but is still returned.
            status = dataTable.Rows.Count == 0 ? Document.Status.ErrorNoData : (Document.Status)dataTable.Rows[0][statusColumnName];
            return dataTable;
        }

        private static object _lock = new object();
        private static readonly SHA256Managed _sha256 = new SHA256Managed();

        public static string Sha256(this string value)
        {
            // The lock is needed because the single SHA256Managed instance is reused across calls
            // and is not thread-safe.
            lock (_lock)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(value);
                byte[] hash = _sha256.ComputeHash(bytes);

                var hashBuilder = new StringBuilder();
                foreach (byte b in hash)
                {
                    // Each byte becomes two lowercase hex digits, so the result is always 64
                    // characters long.
                    hashBuilder.AppendFormat("{0:x2}", b);
                }

                return hashBuilder.ToString();
            }
        }

        /// <summary>
        /// Value is lowercased before hashing, unless Unix OS.
        /// </summary>
        public static string Sha256OsId(this string value, SdOs.PlatformId platformId)
        {
            return Sha256Id(value, !SdOs.IsOsSystemUnix(platformId));
        }

        /// <summary>
        /// Generates a Sha256 hex string, of the lowercased value when isLower is set.
        /// </summary>
        public static string Sha256Id(this string value, bool isLower)
        {
            // Null or empty input returns an empty string instead of a hash.
            if (value.IsNullOrEmpty())
            {
                return string.Empty;
            }

            if (!isLower)
            {
                return Sha256(value);
            }

            return Sha256(value.ToLower());
        }
    }
}
