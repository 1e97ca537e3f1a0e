/*
 * Reads XML documents stored in the system_state and basic_metadata tables of the SEPM database.
 * For each row it archives the XML as a file, queues a record describing it and queues a view
 * grouped by query name. OnExecute checks the connection, streams each query in _sqlQueries
 * through one JbcCmd, then queues a firewall rules policy view. Each streamed row goes to
 * AddSepConsoleDbXml, which reads root attributes and calls Archive to write the file into the
 * Sdz3 archive and queue its index entry. Errors are logged per row, so the remaining rows
 * continue.
 */
using Diag.Collect.Ipc.Jdbc;
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using static Diag.Lib.ExtensionMethods;
using LogType = Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType;

namespace Diag.Collect.Products.Win.Sep.Console.Collect
{
    public class XmlDataForDev : DbWriteCmd
    {
        /// <summary>
        /// The key is the group name and also part of the stream key; the value is the SQL. Both
        /// queries convert the binary content column to XML and keep rows with deleted = 1, and
        /// MetaData drops two types, compared in upper case.
        /// </summary>
        private Dictionary<string, string> _sqlQueries = new Dictionary<string, string>()
        {
            { "State", "select type, convert(xml, convert(varbinary(max), content)) xmlschema from system_state WHERE deleted =1" },
            { "MetaData", "select type, convert(xml, convert(varbinary(max), content)) xmlschema from basic_metadata WHERE UPPER(type) <> 'SYSADMINISTRATORARRAY' and Upper(type) <> 'ADMINCONTEXT' and deleted=1" }
        };

        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting SEPM System State from the database";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // Without a reachable database nothing can be collected, so the command ends with
                // a not-enough-info result that shows the settings string.
                if (!EpConsoleJdbcSettings.Current.IsDbConnection())
                {
                    return CmdResult.ErrorNotEnoughInfo(
                        $"Unable to connect to Sepm Database. JdbcSettingsDotNet: {EpConsoleJdbcSettings.Current.JdbcSettingsDotNet}", false);
                }

                // One JbcCmd serves both queries, which run one after another.
                var jbcCmd = new JbcCmd(EpConsoleJdbcSettings.Current.JdbcSettingsDotNet);

                foreach (var sqlQuery in _sqlQueries)
                {
                    AddQuery(userData, jbcCmd, sqlQuery, message.CancellationToken);
                }

                // This policy view is queued after both queries, however many rows they returned.
                var viewMeta = new ViewSepConsolePolicy
                {
                    Path = $@"Applications\Endpoint Protection\Console\Policies\Firewall Rules",
                    PolicyType = "FwFirewallPolicy"
                }.AsSdView(SdCmdId);
                Enqueue(viewMeta);



                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is returned as a canceled result, not as an error.
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName(), LogType.Collect);
                return CmdResult.ErrorExceptionReported(e.Message, false);
            }

        }

        private void AddQuery(UserData userData, JbcCmd jbcCmd, KeyValuePair<string, string> sqlQuery,
            CancellationToken cancellationToken)
        {

            // Each streaming query is given 30000 ms, i.e. 30 seconds, passed as the last
            // argument.
            var timeoutMilliseconds = 30000;
            // Gives stream keys such as "Streaming.State" and "Streaming.MetaData".
            var key = "Streaming." + sqlQuery.Key;

            // The first callback, which receives the table, does nothing; the second runs once per
            // row, taking column 0 as the type and column 1 as the XML.
            jbcCmd.ExecuteRowsStreaming(key, sqlQuery.Value, (dt) => { }, (row) =>
            {
                try
                {
                    var type = row[0].ToString();
                    var xml = row[1].ToString();

                    AddSepConsoleDbXml(type, xml, userData, sqlQuery.Key);
                }
                catch (Exception e)
                {
                    // A row that fails is logged under Parse and skipped, so streaming goes on
                    // with the next row.
                    LogFile.Current.Write(e);
                    e.LogDatabase(this, new ObjectName(), LogType.Parse);
                }
            }, cancellationToken, timeoutMilliseconds);
        }

        private void AddSepConsoleDbXml(string type, string xml, UserData userData, string groupName)
        {
            try
            {
                //Add Database XML
                var xdoc = XDocument.Parse(xml);

                // Attributes are read from the root element only; a missing attribute yields null.
                var id = xdoc.Root.Attributes("Id").Select(x => x.Value).FirstOrDefault();
                var ownerId = xdoc.Root.Attributes("OwnerId").Select(x => x.Value).FirstOrDefault();
                var name = xdoc.Root.Attributes("Name").Select(x => x.Value).FirstOrDefault();
                var desc = xdoc.Root.Attributes("Description").Select(x => x.Value).FirstOrDefault();
                var tStr = xdoc.Root.Attributes("_t").Select(x => x.Value).FirstOrDefault();
                // _t is read as Unix milliseconds; "0" gives the Unix epoch, and a missing or
                // non-numeric value gives DateTimeOffset.MinValue.
                var epoch = ConvertEpochStr(tStr);
                // Type followed by Id, e.g. type "X" and id "12" give "X12.xml"; a null id gives
                // just "X.xml".
                var fileName = type + id + ".xml";

                // The archive folder is the literal name "SepConsole", taken from nameof.
                var epConsoleDbXmlCache = new SepConsoleDbXmlCache
                {
                    Id = id,
                    Name = name,
                    Description = desc,
                    OwnerId = ownerId,
                    Type = type,
                    GroupName = groupName,
                    Date = epoch,
                    ArchivePath = $@"Documents/{nameof(ProductName.ProductShortName.SepConsole)}/DatabaseXml/{fileName}"
                };

                //Archive
                Archive(userData, epConsoleDbXmlCache.ArchivePath, fileName, xml);

                //Add xml to database
                Enqueue(epConsoleDbXmlCache);

                //Add a Database view
                string id1 = groupName == @"State" ? @"System State" : "Basic MetaData";
                // The group name picks the folder: "State" gives System State, and every other key
                // gives Basic MetaData. A view is queued for each row.
                var viewMeta = new ViewSepConsoleDbXml
                {
                    Path = $@"Applications\Endpoint Protection\Console\Database\{id1}",
                    ViewType = SdViewType.SepConsoleDbXml,
                    GroupNames = new List<string> { groupName }
                }.AsSdView(SdCmdId);
                Enqueue(viewMeta);

            }
            catch (Exception e)
            {
                // If Archive throws, neither the record nor the view for this row is queued.
                e.LogDatabase(this, new ObjectName(), LogType.Collect);
                LogFile.Current.Write(e);
            }
        }

        private void Archive(UserData userData, string archivePath, string fileName, string xml)
        {
            var archiveText = new ArchiveText(archivePath, xml);
            // The record id comes from Sha256OsId over the path inside the archive and the
            // database file's platform id.
            var id = archiveText.PathInArchive.Sha256OsId(userData.DbFile.PlatformId);
            userData.Sdz3File.Write(archiveText, this);
            // Created and modified are both set to the collection time.
            var now = DateTimeOffset.Now;
            var sdArchiveItem = new SdArchiveCache
            {
                Id = id,
                ArchivePath = archivePath,
                DatabaseTypeStr = SdArchiveDatabaseType.None.ToString(),
                DatabaseTypeId = string.Empty,
                DirId = string.Empty,
                EncodingTypeStr = SdArchiveEncoding.Utf8.ToString(),
                FormatTypeStr = SdArchiveFormat.Xml.ToString(),
                FsFileCreated = now,
                FsFileModified = now,
                FsFileSize = xml.Length,
                Source = Source
            };
            Enqueue(sdArchiveItem);
        }

        private DateTimeOffset ConvertEpochStr(string tStr)
        {
            if (long.TryParse(tStr, out var t))
            {
                return DateTimeOffset.FromUnixTimeMilliseconds(t);
            }

            return DateTimeOffset.MinValue;
        }
    }
}
