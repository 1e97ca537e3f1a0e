/*
 * Builds a finding about one product's services. It reads each SdServiceStatus record for
 * ProductShortName and runs installed, running and exit-code checks on each service into a small
 * nested table. It then collects one row per service with that service's status and a summary
 * sentence. OrderData sorts those rows by status, takes the overall Status and title from the
 * sort, and turns them into the Tests table. Any exception is logged and puts the finding into its
 * no-data state.
 */
using Status = Diag.Document.Status;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using Realms;

namespace Diag.Reports.Findings
{
    [Serializable]
    public class ServicesFinding : Diag.Document.Finding
    {
        protected override string NoDataTitle =>
            $"Unable to determine the status of the {ProductTitle} services";

        protected override string ExecutionTitle =>
            "Check the status of a product's services";

        public override CmdResult Execute(ISdFile sdFile)
        {
            try
            {
                // ProductTitle is set first because NoDataTitle and both titles chosen in
                // OrderData embed it; if GetProductTitle throws, the catch still reports no data.
                ProductTitle = (Text)sdFile.DbFile.DbData.ProductName.GetProductTitle(ProductShortName);

                // The query below is only enumerated inside AddData, so AddData runs inside this
                // block while the reader is still open.
                using (var db = sdFile.DbFile.GetDbReader())
                {
                    // Filter takes a Realm query string with $0 bound to the product short name
                    // text, so only services whose ProductShortNameStr equals it are read.
                    var services = db.All<SdServiceStatus>()
                        .Filter("ProductShortNameStr == $0", $"{ProductShortName}");
                    if (services == null)
                    {
                        SetNoData();
                        return CmdResult.Error($"No services for {ProductShortName}");
                    }

                    // The per-service table lives only until OrderData has built the final Tests
                    // table from it.
                    using (var findingDt = CreateFindingDt())
                    {
                        AddData(findingDt, services);
                        OrderData(findingDt);
                    }
                }

                return CmdResult.Ok();
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                SetNoData();
                return CmdResult.ErrorExceptionNotReported(e.Message);
            }
        }

        /// <summary>
        /// Adds one row per service in the column order Status, Information, Tests that
        /// CreateFindingDt declares; an empty query adds no rows.
        /// </summary>
        void AddData(DataTable findingDt, IQueryable<SdServiceStatus> services)
        {
            foreach (var service in services)
            {
                Status serviceStatus;
                // CreateTests sets the service's status through its out parameter, and that same
                // value picks the summary sentence, so a row's status and text always agree.
                var table = CreateTests(service, out serviceStatus);
                var statusStr = CreateServiceTestStr(service.DisplayName, serviceStatus);
                findingDt.AddRow(serviceStatus, statusStr, table);
            }
        }


        void OrderData(DataTable findingDt)
        {
            // OrderByStatus returns a sorted table and reports the status this finding takes; the
            // sorted table is disposed once the final table has been built from it.
            using (var tmp = findingDt.OrderByStatus("ServiceFindingSorted", out var findingStatus))
            {
                Status = findingStatus;
                string title;
                // Only Ok and ErrorNoData get their own titles; every other status, Information
                // included, is reported as not running.
                switch (Status)
                {
                    case Status.Ok:
                        title = $"The {ProductTitle} drivers and services are running";
                        break;
                    case Status.ErrorNoData:
                        title = NoDataTitle;
                        break;
                    default:
                        title = $"The {ProductTitle} drivers and services are not running";
                        break;
                }

                SetTitle(title);

                using (var dt = CreateFinalFindingDt(tmp))
                {
                    Tests = new Table(dt) {HasGridLines = true};
                }
            }
        }

        /// <summary>
        /// A missing service yields a single row and returns early without sorting: Information if
        /// optional, ErrorHigh otherwise. An installed service gets installed, running, exit-code
        /// (when stopped), start-mode and service-name rows, and status comes from OrderByStatus
        /// over them.
        /// </summary>
        Table CreateTests(SdServiceStatus service, out Status status)
        {
            var testsDt = CreateTestDt(service.ServiceName);

            if (!service.IsInstalled)
            {
                if (service.IsOptional)
                {
                    status = Status.Information;
                    testsDt.AddRow(Status.Information, "Optional service '" + service.DisplayName + "' is not installed");
                }
                else
                {
                    status = Status.ErrorHigh;
                    testsDt.AddRow(Status.ErrorHigh, "Service '" + service.DisplayName + "' is not installed");
                }

                return new Table(testsDt);
            }

            testsDt.AddRow(Status.Ok, $"Service is installed");

            // Example: a stopped, non-optional service with a bad exit code adds ErrorHigh here
            // and ErrorHigh again from the exit-code row below.
            var runningTest = IsRunningTest(service);
            testsDt.AddRow(runningTest.Item1, runningTest.Item2);

            if (!service.IsRunning)
            {
                var exitCodeTest = IsExitCodeTest(service);
                testsDt.AddRow(exitCodeTest.Item1, exitCodeTest.Item2);
            }

            testsDt.AddRow(Status.Information, $"Service start mode is set to '{service.StartMode}'");
            testsDt.AddRow(Status.Information, "Service name is '" + service.ServiceName + "'");

            return new Table(testsDt.OrderByStatus("Ordered for " + service.ServiceName, out status));
        }

        (Status, string) IsRunningTest(SdServiceStatus service)
        {
            if (service.IsRunning)
            {
                return (Status.Ok, $"Service is running");
            }

            // A stopped optional service is always Information whatever its exit code, yet the
            // exit-code row that CreateTests adds is still ErrorHigh for a bad code.
            var status = service.IsExitCodeOk ? Status.Information : Status.ErrorHigh;
            if (!service.IsOptional)
            {
                return (status, $"Service is not running");
            }

            return (Status.Information, $"An optional service is not running");
        }

        (Status, string) IsExitCodeTest(SdServiceStatus service)
        {
            // Called only for stopped services; a bad exit code is ErrorHigh and a good one Ok.
            var msg = $"Service exit code is '{service.ExitCode}'";
            if (!service.IsExitCodeOk)
            {
                return (Status.ErrorHigh, msg);
            }

            return (Status.Ok, msg);
        }

        string CreateServiceTestStr(string serviceName, Status status)
        {
            // Ok and the three error levels map to fixed sentences; any other status, such as
            // Information for an optional service that is not installed, falls through to the
            // 'unable to determine' text.
            switch (status)
            {
                case Status.Ok:
                    return "Service '" + serviceName + "' is operating properly";
                case Status.ErrorLow:
                case Status.ErrorMedium:
                case Status.ErrorHigh:
                    return "Service '" + serviceName + "' is not operating properly";
            }

            return "Unable to determine the status of service '" + serviceName + "'";
        }

        /// <summary>
        /// Column order matters: AddData fills cells by position, and CreateFinalFindingDt reads
        /// them back by index 0, 1 and 2.
        /// </summary>
        DataTable CreateFindingDt()
        {
            return Seltabex.Database.Extensions.CreateDataTable(new List<DbColumn>
                {
                    new DbColumn("Status", typeof(Status)),
                    new DbColumn("Information", typeof(string)),
                    new DbColumn("Tests", typeof(Table))
                },
                "ServiceFinding");
        }

        DataTable CreateTestDt(string serviceName)
        {
            // Empty headers hide the column titles in each nested check table.
            return Seltabex.Database.Extensions.CreateDataTable(new List<DbColumn>
                {
                    new DbColumn("Status", typeof(Status)) {IsEmptyHeader = true},
                    new DbColumn("Information", typeof(string)) {IsEmptyHeader = true}
                },
                "ServiceFinding for " + serviceName);
        }

        /// <summary>
        /// Folds each sorted row into two columns: the status, and a Paragraph holding the summary
        /// sentence followed by the nested check table when the third cell is an Element.
        /// </summary>
        DataTable CreateFinalFindingDt(DataTable findingDt)
        {
            var testDt = CreateFinalFindingDt();

            foreach (DataRow row in findingDt.Rows)
            {
                var paragraph = new Paragraph(row.ItemArray[1].ToString());
                if (row[2] is Element element)
                {
                    paragraph.Items.Add(element);
                }

                testDt.AddRow(row.ItemArray[0], paragraph);
            }

            return testDt;
        }

        /// <summary>
        ///     Create a table for TestDt.
        /// </summary>
        DataTable CreateFinalFindingDt()
        {
            return Seltabex.Database.Extensions.CreateDataTable(new List<DbColumn>
                {
                    new DbColumn("Status", typeof(Status)),
                    new DbColumn("Information", typeof(Paragraph)) {Width = "600"}
                },
                "ServiceFinalFinding");
        }
    }
}
