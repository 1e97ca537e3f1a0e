/*
 * Builds a DataTable of archives whose chosen field equals a value, both taken from the
 * ViewArchives passed in. The name-only CreateDataTable gets the typed columns from Create and
 * filters every SdArchive with "<Field> == $0". It adds one row per match, and each row starts
 * with a hidden SdArchiveUi. The overloads that take a file or a reader return null.
 */
using System;
using System.Data;
using System.Windows;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Realms;

// ReSharper disable InconsistentNaming

namespace Diag.Ui.CustomControls
{
    public class ArchivesQuery : DbQuery, ICreateDataTable
    {
        private UserData _userData;
        private ViewArchives _viewArchives;

        public bool HasEncryptedColumns { get; }
        public string ViewPath { get; }


        public ArchivesQuery(UserData userData, ViewArchives viewArchives)
        {
            _userData = userData;
            ViewPath = viewArchives.Path;
            _viewArchives = viewArchives;
        }

        public override DataTable CreateDataTable(IDbFile dbFile, string name)
        {
            return CreateDataTable(dbFile, null, name);
        }

        public override DataTable CreateDataTable(IDbFile dbFile, DecryptionKey decryptionKey, string name)
        {
            return null;
        }

        public override DataTable CreateDataTable(IDbReader dbReader, string name)
        {
            return null;
        }

        public override DataTable CreateDataTable(IDbReader dbReader, DecryptionKey decryptionKey, string name)
        {
            return null;
        }

        public DataTable CreateDataTable(string name)
        {
            var dt = Create();

            try
            {
                // The field name becomes part of the query text, while the value is passed as
                // argument $0. With Field Extension and Value zip, the filter is Extension == $0
                // and the argument is "zip".
                var filter = $"{_viewArchives.Field} == $0";
                using (IDbReader dbReader = _userData.DbFile.GetDbReader())
                {
                    // The argument is always a string, whatever type Value has.
                    foreach (var sdArchive in dbReader.All<SdArchive>().Filter(filter, $"{_viewArchives.Value}"))
                    {
                        // Rows use the result of Clone, not the object read through dbReader,
                        // which is disposed after the loop.
                        var sdArchiveClone = sdArchive.Clone();
                        var row = dt.NewRow();
                        // The index order follows Create: the hidden SdArchiveUi comes first, then
                        // Product through Modified.
                        row[0] = new SdArchiveUi(sdArchiveClone, _userData);
                        row[1] = sdArchiveClone.ProductShortNameStr;
                        row[2] = sdArchiveClone.Name;
                        row[3] = sdArchiveClone.Extension;
                        row[4] = sdArchiveClone.Path;
                        row[5] = sdArchiveClone.FsFileSize;
                        row[6] = sdArchiveClone.FsFileCreated;
                        row[7] = sdArchiveClone.FsFileModified;
                        dt.Rows.Add(row);
                    }
                }

                return dt;
            }
            catch (Exception e)
            {
                // A failure keeps any rows already added, logs the exception and shows a message
                // before the table is returned.
                LogFile.Current.Write(e);
                MessageBox.Show("Error creating data");
                return dt;
            }
        }

        private DataTable Create()
        {
            // The first column is hidden by default but carries the row's SdArchiveUi. The Product
            // column's DbColumn is named ProductShortNameStr.
            var dt = new DataTable($"ArchivesQuery: {this.ViewPath}")
            {
                Columns =
                {
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("SdArchiveUi", typeof(SdArchiveUi)), new DbColumn("SdArchiveUi")
                    {
                        IsVisible = false,
                        IsVisibleDefault = false
                    }),

                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Product", typeof(string)), new DbColumn("ProductShortNameStr")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Name", typeof(string)), new DbColumn("Name")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Extension", typeof(string)), new DbColumn("Extension")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Path", typeof(string)), new DbColumn("Path")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Size", typeof(long)), new DbColumn("Size")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Created", typeof(DateTimeOffset)), new DbColumn("Created")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Modified", typeof(DateTimeOffset)), new DbColumn("Modified"))
                }
            };

            return dt;
        }
    }
}
