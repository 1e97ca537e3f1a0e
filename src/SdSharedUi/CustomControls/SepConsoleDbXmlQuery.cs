/*
 * Builds a DataTable of SepConsoleDbXml records for one view, selected by group name or by type.
 * The constructor decides from the view's group names whether the State layout applies. Create and
 * CreateDataTable both branch on that flag, so the column set and the positional cell writes must
 * change together. Each record gives one row, which ends in a hidden column holding an SdArchiveUi
 * built from the record's ArchivePath. The overloads that take a file or a reader return null.
 */
using System;
using System.Data;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Script;
using Realms;

namespace Diag.Ui.CustomControls
{
    public class SepConsoleDbXmlQuery : DbQuery, ICreateDataTable
    {
        private UserData _userData;
        private ViewSepConsoleDbXml _viewSepConsoleDbXml;
        private bool _IsState;

        public string ViewPath { get; }
        public bool HasEncryptedColumns => false;

        public SepConsoleDbXmlQuery(UserData userData, ViewSepConsoleDbXml viewSepConsoleDbXml)
        {
            _userData = userData;
            ViewPath = viewSepConsoleDbXml.Path;
            _viewSepConsoleDbXml = viewSepConsoleDbXml;
            // GroupNames may be null, as CreateFilter allows for.
            _IsState = viewSepConsoleDbXml.GroupNames?.Contains("State") == true;

            Columns.Add(new DbColumn("Type"));
            Columns.Add(new DbColumn("Date"));
            Columns.Add(new DbColumn("Id"));
            Columns.Add(new DbColumn("OwnerId"));
            Columns.Add(new DbColumn("ArchivePath") { IsVisible = false });
        }

        public override DataTable CreateDataTable(IDbFile dbFile, DecryptionKey decryptionKey, string name)
        {
            return null;
        }

        public override DataTable CreateDataTable(IDbFile dbFile, string name)
        {
            return null;
        }

        public override DataTable CreateDataTable(IDbReader dbReader, DecryptionKey decryptionKey, string name)
        {
            return null;
        }

        public override DataTable CreateDataTable(IDbReader dbReader, string name)
        {
            return null;
        }

        public DataTable CreateDataTable(string name)
        {
            var dt = this.Create();

            try
            {
                using (IDbReader dbReader = _userData.DbFile.GetDbReader())
                {
                    // CreateFilter runs inside the try. A view with neither group names nor types
                    // throws here; the exception is logged and the empty table is returned.
                    var filter = CreateFilter(out var argument);
                    foreach (var model in dbReader.All<SepConsoleDbXml>().Filter(filter, argument))
                    {
                        var row = dt.NewRow();
                        // Only ArchivePath is set on this SdArchive; it gives the row's
                        // SdArchiveUi its path.
                        var sdArchive = new SdArchive()
                        {
                            ArchivePath = model.ArchivePath
                        };

                        row[0] = model.Type;
                        row[1] = model.Date;
                        row[2] = model.Id;

                        // State rows have five cells, with OwnerId and then the archive. Other
                        // rows have six, with Name, Description and then the archive, matching
                        // Create.
                        if (_IsState)
                        {
                            row[3] = model.OwnerId;
                            row[4] = new SdArchiveUi(sdArchive, _userData);
                        }
                        else
                        {
                            row[3] = model.Name;
                            row[4] = model.Description;
                            row[5] = new SdArchiveUi(sdArchive, _userData);

                        }

                        dt.Rows.Add(row);
                    }
                }
                return dt;
            }
            catch (Exception e)
            {
                // Logs the exception without showing a message. Rows added before the failure stay
                // in the table.
                LogFile.Current.Write(e);
                return dt;
            }
        }

        /// <summary>
        /// Uses only the first group name when any exist, and the first type otherwise. Group names
        /// State and X give GroupName == $0 with the argument "State".
        /// </summary>
        private string CreateFilter(out string argument)
        {
            if (_viewSepConsoleDbXml.GroupNames?.Count > 0)
            {
                argument = $"{_viewSepConsoleDbXml.GroupNames[0]}";
                return "GroupName == $0";
            }

            argument = $"{_viewSepConsoleDbXml.Types[0]}";
            return "Type == $0";
        }

        private DataTable Create()
        {
            var dt = new DataTable($"SepConsoleDbXmlQuery: {this.ViewPath}");
            dt.Columns.Add(Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Type", typeof(string)), new DbColumn("Type")));
            dt.Columns.Add(Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Date", typeof(DateTimeOffset)), new DbColumn("Date")));
            dt.Columns.Add(Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Id", typeof(string)), new DbColumn("Id")));
            if (_IsState)
            {
                // The DataColumn is named OwnerId, while its DbColumn is named Owner Id.
                dt.Columns.Add(Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("OwnerId", typeof(string)), new DbColumn("Owner Id")));
            }
            else
            {
                dt.Columns.Add(Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Name", typeof(string)), new DbColumn("Name")));
                dt.Columns.Add(Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("Description", typeof(string)), new DbColumn("Description")));
            }

            // This column holds the SdArchiveUi object and is hidden.
            dt.Columns.Add(Database.DataColumnExtendedParameter.SetDbColumn(new DataColumn("ArchivePath", typeof(SdArchiveUi)), new DbColumn("ArchivePath")
            {
                IsVisible = false,
            }));

            return dt;
        }
    }
}
