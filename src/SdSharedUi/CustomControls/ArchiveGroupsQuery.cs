/*
 * Builds a DataTable of the archives that belong to any of a view's groups. The name-only
 * CreateDataTable gets six typed columns from Create and turns the group list into an OR filter
 * with CreateFilter. It queries SdArchiveGroup link records with one positional argument per
 * group, then looks up the SdArchive for each distinct archive id and adds a row led by an
 * SdArchiveUi. The overloads that take a file or a reader return null. CreateFilter and the
 * argument array both walk _groups, so the placeholder numbers and the argument order stay in
 * step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Diag.Ui.CustomControls;
using Realms;

// ReSharper disable InconsistentNaming

namespace Diag.Ui.CustomControls
{
    public class ArchiveGroupsQuery : DbQuery, ICreateDataTable
    {
        private UserData _userData;
        private List<string> _groups;

        public bool HasEncryptedColumns { get; }
        public string ViewPath { get; }

        public ArchiveGroupsQuery(UserData userData, ViewArchiveGroups viewArchiveGroups)
        {
            _userData = userData;
            ViewPath = viewArchiveGroups.Path;
            _groups = viewArchiveGroups.Groups;

            Columns.Add(new DbColumn("Name"));
            Columns.Add(new DbColumn("Extension"));
            Columns.Add(new DbColumn("Path"));
            Columns.Add(new DbColumn("Size"));
            Columns.Add(new DbColumn("Created"));
            Columns.Add(new DbColumn("Modified"));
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
                var filter = CreateFilter();
                // With no groups there is nothing to match, so the typed but empty table is
                // returned without querying.
                if (filter == null)
                {
                    return dt;
                }

                // Argument i is _groups[i], so it fills placeholder $i of the filter.
                var arguments = _groups.Select(group => (QueryArgument)group).ToArray();
                // Used as a set of archive ids already added. An archive linked to two of the
                // selected groups has one link record per group but gets only one row.
                var map = new Dictionary<string, bool>();
                using (IDbReader dbReader = _userData.DbFile.GetDbReader())
                {
                    
                    foreach (var sdArchiveGroup in dbReader.All<SdArchiveGroup>().Filter(filter, arguments))
                    {
                        if (map.ContainsKey(sdArchiveGroup.SdArchiveId))
                        {
                            continue;
                        }

                        map[sdArchiveGroup.SdArchiveId] = true;

                        // A link whose archive record is missing is skipped and adds no row.
                        var sdArchive = dbReader.Find<SdArchive>(sdArchiveGroup.SdArchiveId);
                        if (sdArchive == null)
                        {
                            continue;
                        }

                        // Rows take their values and their SdArchiveUi from the result of Clone,
                        // not from the object read through dbReader, which is disposed when the
                        // using block ends.
                        var sdArchiveClone = sdArchive.Clone();
                        var row = dt.NewRow();
                        row[0] = new SdArchiveUi(sdArchiveClone, _userData);
                        row[1] = sdArchiveClone.Extension;
                        row[2] = sdArchiveClone.Path;
                        row[3] = sdArchiveClone.FsFileSize;
                        row[4] = sdArchiveClone.FsFileCreated;
                        row[5] = sdArchiveClone.FsFileModified;
                        dt.Rows.Add(row);
                    }
                }

                return dt;
            }
            catch (Exception e)
            {
                // Rows added before the failure stay in the returned table.
                LogFile.Current.Write(e);
                MessageBox.Show("Error creating data");
                return dt;
            }
        }

        /// <summary>
        /// The positional writes row[0] to row[5] rely on this column order. Name holds the
        /// SdArchiveUi object, not a string.
        /// </summary>
        private DataTable Create()
        {
            var dt = new DataTable($"ArchiveGroupsQuery: {this.ViewPath}")
            {
                Columns =
                {
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Name", typeof(SdArchiveUi)), new DbColumn("Name")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Extension", typeof(string)), new DbColumn("Extension")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Path", typeof(string)), new DbColumn("Path")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Size", typeof(long)), new DbColumn("Size")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Created", typeof(DateTimeOffset)), new DbColumn("Created")),
                    Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Modified", typeof(DateTimeOffset)), new DbColumn("Modified"))
                }
            };
            return dt;
        }

        private string CreateFilter()
        {
            if (_groups.Count == 0)
            {
                return null;
            }

            var sb = new StringBuilder();
            var index = 0;
            // Each group adds a GroupName == $n clause, where n is its position in _groups, and
            // the clauses are joined by ' || '. Two groups give GroupName == $0 || GroupName ==
            // $1, which matches a record whose GroupName equals either argument.
            foreach (var group in _groups)
            {
                sb.AppendDelimited($"GroupName == ${index}", " || ");
                index++;
            }

            return sb.ToString();
        }
    }
}
