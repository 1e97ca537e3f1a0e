/*
 * Checks whether the WSS SSL root certificate, identified by a fixed thumbprint, is present in the
 * collected certificate data. Execute sets the finding's product short name, opens a database
 * reader and looks the certificate up. It then sets Status to Ok when found and ErrorNoData when
 * not, and picks the matching title. Any exception is logged and the finding is marked as having
 * no data.
 */
using Status = Diag.Document.Status;
using System;
using System.Collections.Generic;
using System.Data;
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Document;
using Diag.Lib;
using Diag.Script;

namespace Diag.Reports.Wss.Cloud.Findings
{
    public class WssSslRootCert : Finding
    {
        /// <summary>
        /// Shared with the WSS Agent summary, which reports this same certificate's install status.
        /// </summary>
        internal const string Thumbprint = "2B4EAF4C71F5F27FBD8F0FB55C73ABC39F15147E";
        protected override string NoDataTitle => "Unable to determine if the WSS SSL Root Certificate certificate is installed";
        protected override string ExecutionTitle => "Check the WSS SL Root Certificate status";

        public override CmdResult Execute(ISdFile sdFile)
        {
            try
            {
                ProductShortName = MapIdsWss.GetFindingShortName(sdFile.DbFile.DbData.SdMaps);
                MapIdsWss.GetFindingComponentTitle(sdFile.DbFile.DbData.SdMaps, sdFile.DbFile.DbData.ProductName);

                using (IDbReader dbReader = sdFile.DbFile.GetDbReader())
                {
                    NetX509Certificate x509 = NetX509Certificate.FindByThumbprint(dbReader, Thumbprint);
                    // A missing certificate is reported as ErrorNoData, not as an error severity,
                    // so it shows the same status as absent data.
                    Status = x509 is null ? Status.ErrorNoData : Status.Ok;

                    Title = x509 is null ? "The WSS SSL Root Certificate is not installed" : "The WSS SSL Root Certificate is installed";
                    DataRow row = CreateFindingDt().NewRow();

                    // Column 0 takes the Status just set and column 1 the information text,
                    // matching the column order defined in CreateFindingDt.
                    row[0] = Status;
                    row[1] = x509 is null ? "The GarvaVex Systems Cloud Services Root certificate is not installed" : "The GarvaVex Systems Cloud Services Root certificate is installed";
                }
                return CmdResult.Ok();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                // SetNoData runs before the error is returned, so the finding is marked as having
                // no data rather than keeping a half-set Status.
                SetNoData();
                return CmdResult.ErrorExceptionNotReported(ex.Message);
            }
        }

        /// <summary>
        /// Builds an empty two-column table named "WssSslRootCert" whose first column is typed as
        /// Status and whose second holds text.
        /// </summary>
        private DataTable CreateFindingDt()
        {
            return Seltabex.Database.Extensions.CreateDataTable(
                new List<DbColumn>
                {
                    new DbColumn("Status", typeof(Status)),
                    new DbColumn("Information", typeof(string))
                }, "WssSslRootCert");
        }
    }
}
