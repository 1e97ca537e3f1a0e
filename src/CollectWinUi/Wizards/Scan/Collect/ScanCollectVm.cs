/*
 * Runs a complete data-collection scan for the wizard in a fixed sequence of stages. The stages
 * are: pre-scan setup and checks, per-product initialisation, a collector pass, a database update,
 * a report pass, writing InfoDocs, marking the scan complete, and then telemetry and shutdown of
 * IPC processes. Write queues on _userData are switched on and flushed between stages, so each
 * stage's output is written before the next begins. RunScan serves both passes and builds its work
 * list lazily from GetWriters. A ScanError after any checked stage ends the run early. Any
 * exception is logged rather than rethrown, and IsScanDone is set in every outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Diag.Collect.LogProd;
using Diag.Collect.Win.Ui.Pages.HomePage;
using Diag.Collect.Win.Ui.Wizards.ForSupportWizard;
using Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;
using Diag.Database;
using ProductType = Diag.Database.Models.DalreLin.SdProduct.Enums.ProductType;
using Diag.Lang;
using Diag.Script;
using Diag.Telemetry;
using Diag.Telemetry.Reporting;
using Diag.Ui.Services;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Collect
{
    public class ScanCollectVm : CollectVm
    {
        public ScanCollectVm(WizardVm wizardVm, ForSupportWizardDto forSupportWizardDto, ScanOptionsVm scanOptionsVm,
            UserData userData) : base(wizardVm, forSupportWizardDto,
            scanOptionsVm, userData)
        {
        }

        protected override void OnRunScript()
        {
            try
            {
                var isRemoteWinRm = _userData.DbConfig as DbConfig;

                HomePageVm.IsScanStarted = true;

                // The same product list drives the scan description, both RunScan passes, and the
                // telemetry product count.
                var products = GetProductsToScan();
                Initialize(products);
                LogProductsToScan(products);

                _total.Zero();
                _userData.EnableQueues();
                BeforeScan(_userData.DbConfig);
                // Each ScanError check sets IsScanDone and returns, skipping every later stage,
                // including marking the scan complete and stopping IPC processes.
                if (ScanError.IsError)
                {
                    IsScanDone = true;
                    return;
                }

                _userData.FlushQueues();
                FromSdMap.Init(_userData, true);

                AlvovioDirs.Init(_userData.DbConfig.PlatformId);

                var cmdsNotRun = GetCmdsNotRun(isRemoteWinRm);

                LogFile.Current.Write("Running Product InitBeforeScan.");
                _userData.EnableQueues();
                RunInitBeforeScan(products);
                _total.Zero();

                LogFile.Current.Write("Running Data Collectors.");
                // Timing starts here, so the reported seconds cover the collector pass through
                // InfoDocs and the status write, but not BeforeScan or the per-product
                // initialisation.
                var sw = new Stopwatch();
                sw.Start();
                if (ScanError.IsError)
                {
                    IsScanDone = true;
                    return;
                }

                RunScan(products, true, cmdsNotRun);
                if (ScanError.IsError)
                {
                    IsScanDone = true;
                    return;
                }

                // The IsSent flag lets OS information be sent at most once while OsInfo.Current
                // keeps that flag set.
                if (!OsInfo.Current.IsSent)
                {
                    OsInfo.Current.Send();
                    OsInfo.Current.IsSent = true;
                }

                LogFile.Current.Write("Data Collectors completed, flushing queues.");
                _userData.FlushQueues(new DbWriteQueue2.ItemsWaiting(WaitMessages));

                _total.Zero();
                LogFile.Current.Write("Updating database after Data Collection");
                new UpdateData2(_userData.DbConfig, _userData.DbConfig.PlatformId).InDatabase();
                if (ScanError.IsError)
                {
                    IsScanDone = true;
                    return;
                }

                _total.Zero();
                LogFile.Current.Write("Running Reports");
                // Reports write through queues opened in Write mode.
                _userData.EnableQueues(Archive.Sdz3File.ModeType.Write);
                RunScan(products, false, cmdsNotRun);

                LogFile.Current.Write("Writing InfoDocs to the archive");
                _userData.EnableQueues();
                CreateInfoDocs.FlushQueue(_userData);

                LogFile.Current.Write("Updating the database that scanning has stopped");
                Diag.Collect.Scan.Current.StopScan(Database.Models.DalreLin.SdScan.Enums.StatusType.Complete);
                Diag.Collect.Scan.Current.Write(_userData.DbConfig);

                sw.Stop();
                var ts = sw.Elapsed;
                // Convert.ToInt64 rounds to the nearest whole second, with ties going to the even
                // value: 12.5 s becomes 12 and 13.5 s becomes 14.
                var secs = System.Convert.ToInt64(ts.TotalSeconds);

                LogFile.Current.Write("InfoDocs completed, waiting for UserData.FlushQueues() to complete.");
                // Queues are flushed again here so the InfoDoc and scan-status writes are finished
                // before telemetry is sent.
                _userData.FlushQueues(new DbWriteQueue2.ItemsWaiting(WaitMessages));

                new Telemetry.TopCmds().Create(secs, _userData.DbConfig).Send();
                LogFile.Current.Write("Send telemetry for the scan time.");
                var evnt = new UiActionProductsTimed(secs, products)
                {
                    Activity = UiActivityType.Scan,
                    Category = CategoryType.Unknown,
                    Mode = UiModeType.Click,
                    ProductCnt = products.Count,
                    Seconds = secs
                };
                JsonPing.Send(evnt);

                // Marks the view tree service's data as changed after a finished scan.
                ViewTreeService.Current.IsDirty = true;

                LogFile.Current.Write("Stopping all IpcProcesses");
                Ipc.IpcProcesses.Current.StopAll();

                LogFile.Current.Write("Data Collection Scan Complete");
                LogFile.Current.Flush();
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging. Execution falls through to IsScanDone,
                // so the UI is told the scan ended even on failure.
                LogFile.Current.Write(ex);
            }

            IsScanDone = true;
        }

        /// <summary>
        /// Counts only products whose Type is not NONE. For example, three products with one of
        /// type NONE give "Collecting data for 2 components".
        /// </summary>
        private void Initialize(List<Diag.Product> list)
        {
            var strings = new List<string>();
            foreach (var prod in list)
            {
                if (prod.Type != ProductType.NONE)
                {
                    strings.Add(prod.DisplayName);
                }
            }

            Diag.Collect.Scan.Current.UpdateDescription($"Collecting data for {strings.Count} components");
            Diag.Collect.Scan.Current.UpdateComponets(strings);
        }

        private void RunScan(List<Diag.Product> products, bool isCollectors, Dictionary<string, bool> cmdsNotRun)
        {
            LogFile.Current.Write($"DalreLin Info for ProcessorCount: {Diag.Collect.Lib.SdProcessor.Count}");
            // Skip-marking of commands is only attempted when GetCmdsNotRun returned at least one
            // entry.
            var is_use_caching = cmdsNotRun.Any();

            _total.SetTotal(0);
            var dbWrites = new RunDbWrites2();

            // A user setting whose Initial value is 1 is replaced by ConfigConcurrent(1, 1, 1).
            // Any other setting is used as given.
            var useConcurrentThreads = ForSupportWizardDto.ScanUserOptions.ConcurrentThreads.Initial == 1
                ? new ConfigConcurrent(1, 1, 1)
                : ForSupportWizardDto.ScanUserOptions.ConcurrentThreads;

            var config = new Config(dbWrites.Id, _total, _userData, _messageCache, CancellationToken.None,
                LangService.Current.Iso, useConcurrentThreads);
            dbWrites.Init(config);

            _waitingMessage = new Message(string.Empty, config.CancellationToken);

            try
            {
                foreach (var product in products)
                {
                    // Each product gets one action-cache entry per pass: DataStandard on the
                    // collector pass and ReportsConfigReview on the report pass.
                    var action = isCollectors
                        ? Database.Models.DalreLin.SdProductAction.Enums.ActionType.DataStandard
                        : Database.Models.DalreLin.SdProductAction.Enums.ActionType.ReportsConfigReview;

                    _userData.DbConfig.Enqueue(new Database.Models.DalreLin.SdProductActionCache(
                        product.SdProduct.ProductShortName, action));
                }

                // GetWriters yields lazily, so exceptions thrown while reading a product's writers
                // surface inside this loop. They land in the catch below, and whatever was already
                // enqueued still runs.
                var dbwriters = GetWriters(products, isCollectors);
                foreach (var item in dbwriters)
                {
                    if (is_use_caching)
                    {
                        // The lookup key joins NameSpace and Name with a dot. For example,
                        // NameSpace "A" with Name "B" gives "A.B". If Name is empty, the key is
                        // NameSpace alone, and if both are missing it is "".
                        var name = !string.IsNullOrEmpty(item.Name)
                            ? item.NameSpace + "." + item.Name
                            : item.NameSpace ?? "";
                        if (cmdsNotRun.ContainsKey(name))
                        {
                            // Matching commands are still enqueued, only flagged as skipped.
                            item.IsSkipped = true;
                        }
                    }

                    dbWrites.Enqueue(item);
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }

            // Commands gathered by product logging are added only on the collector pass. The list
            // is then cleared so a later pass does not queue them again.
            if (isCollectors && LogSession.Current.DbWrites.Count > 0)
            {
                LogFile.Current.Write("Adding Commands from running Product Logging");
                foreach (var item in LogSession.Current.DbWrites)
                {
                    dbWrites.Enqueue(item);
                }

                LogSession.Current.DbWrites.Clear();
            }

            if (!isCollectors)
            {
                LogFile.Current.Write("Running the reports single threaded");
            }

            // Run receives true only on the report pass, which the log line above describes as
            // single-threaded.
            dbWrites.Run(!isCollectors);
        }

        /// <summary>
        /// Chooses each product's installed or not-installed list, collectors or reports depending
        /// on isCollect. Products whose chosen list is null contribute nothing.
        /// </summary>
        private IEnumerable<DbWriteCmd> GetWriters(IEnumerable<Diag.Product> products, bool isCollect)
        {
            foreach (var product in products)
            {
                LoadDbWriters dbWriters = null;
                if (isCollect)
                {
                    dbWriters = product.SdProduct.IsInstalled ? product.InstalledDbWrites : product.NotInstalledDbWrites;
                }
                else
                {
                    dbWriters = product.SdProduct.IsInstalled ? product.InstalledReports : product.NotInstalledReports;
                }

                if (dbWriters == null)
                {
                    continue;
                }

                foreach (var item in dbWriters.ReadDbWrites(_userData))
                {
                    yield return item;
                }
            }
        }
    }
}
