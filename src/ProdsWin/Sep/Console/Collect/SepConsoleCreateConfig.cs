/*
 * Builds one console configuration record from the site XML stored in the console database and
 * from whether a cloud enrollment row exists. OnExecute reads the site XML and returns Ok with a
 * message when no site table comes back. It then pulls three attributes of the Database elements,
 * asks IsCloudEnrolled, and enqueues a single SepConsoleConfigCache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Diag.Collect.Dbs;
using Diag.Collect.Products.Win.Sep.Console.Database;
using Diag.Collect.Scripts;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using LogType = Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType;

namespace Diag.Collect.Products.Win.Sep.Console.Collect
{
    public class SepConsoleCreateConfig : Diag.Script.DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Creating Endpoint Protection Console configuration";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                XDocument xDocument = ReadSiteXml();
                if (xDocument == null)
                {
                    return CmdResult.Ok("No Site found in database");
                }

                IEnumerable<XElement> dbElement = xDocument.Descendants("Database");
                // Attributes of all Database elements are flattened into one list, so if several
                // such elements exist, the first attribute with each name wins; a missing
                // attribute leaves that field null.
                List<XAttribute> sites = dbElement?.Attributes().ToList();

                bool isCloudEnrolled = IsCloudEnrolled();

                SepConsoleConfigCache sepConsoleConfigCache = new SepConsoleConfigCache
                {
                    DatabaseProductVersion = sites?.FirstOrDefault(p => p.Name == "DatabaseProductVersion")?.Value,
                    DatabaseProductName = sites?.FirstOrDefault(p => p.Name == "DatabaseProductName")?.Value,
                    DatabaseInstanceEmbedded = sites?.FirstOrDefault(p => p.Name == "DatabaseInstanceEmbedded")?.Value,
                    IsCloudEnrolled = isCloudEnrolled
                };

                Enqueue(sepConsoleConfigCache);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, new ObjectName(), LogType.Error);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        private XDocument ReadSiteXml()
        {
            // Only a null table counts as no site; an empty table makes Rows[0] throw, and
            // OnExecute's catch reports that as an error.
            DataTable siteConfigDataTable = SemSite.Current.GetSemSite();

            if (siteConfigDataTable == null)
            {
                return null;
            }

            // The site XML is the text of the first column of the first row, and text that is not
            // well-formed XML makes XDocument.Parse throw.
            return XDocument.Parse(siteConfigDataTable.Rows[0].ItemArray[0].ToString());
        }

        private bool IsCloudEnrolled()
        {
            //old sepm sql had table name that is no longer used.  Instead of checking version, just ensure it returns one row.

            DbJdbc dbJdbc = new DbJdbc(EpConsoleJdbcSettings.Current.JdbcSettingsDotNet);
            // Runs the named metadata query through the same console JDBC settings the other
            // console commands use. A failing query throws out to OnExecute's catch, so no config
            // record is enqueued.
            DataTable dataTable = dbJdbc.ExecuteRows(BasicMetadata.GetQueryForType(
                BasicMetadata.Type.EpmpCloudEnrollmentIdArray));

            if (dataTable.Rows.Count == 0)
            {
                return false;
            }

            return true;
        }
    }
}
