/*
 * Runs one full data-collection scan. It records the scan start, runs the queued before-scan
 * database writes, flushes them, and then initializes path expansion and vendor-folder matching
 * from the stored data. After each product prepares, the collector writers run multithreaded, the
 * database is updated, the report writers run single-threaded, and the info documents and the scan
 * record are written before timing telemetry is sent. After each early phase the code checks
 * ScanError.IsError and returns at once, without stopping the scan record. UserData queues switch
 * between write and read modes around the phases, and the shared progress total is zeroed between
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using DynamicData;

using Diag.Archive;
using Diag.Collect.LogProd;
using Diag.Collect.Telemetry;
using Diag.Script;
using Diag.Telemetry;
using Diag.Telemetry.Reporting;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdScan.Enums;

namespace Diag.Collect {
    public class CollectData2 {
        public List<Diag.Product> Products { get; set; }

        public UserData UserData { get; set; }

        public RunDbWrites2 FirstRunDbWrites { get; set; }

        public Message WaitMessage { get; set; }

        public List<DbWriteCmd> BeforeScanCmds { get; set; }

        public ISourceCache<Message, int> MessageCache { get; set; }

        public void DoScan() {
            this.Initialize();           
            Scan.Current.StartScan();
            var config = this.UserData.DbConfig as DbConfig;
            // Resets the progress total held in FirstRunDbWrites.Config. That same config is
            // handed to every RunDbWrites2 that RunScan creates, so each phase counts from zero.
            this.FirstRunDbWrites.Config.Total.Zero();

            this.UserData.EnableQueues(Sdz3File.ModeType.Write);

            this.BeforeScan();
            if (ScanError.IsError) {
                return;
            }

            // Flushes the before-scan writes so FromSdMap and AlvovioDirs start from the stored
            // state.
            this.UserData.FlushQueues(null);
            FromSdMap.Init(this.UserData, true);
            AlvovioDirs.Init(((IDatabaseSystem)this.UserData.DbFile).PlatformId);
            LogFile.Current.Write("Running Product.InitBeforeScan()");
            // Runs only after the flush and both Init calls, so product preparation can rely on
            // FromSdMap and AlvovioDirs being ready.
            this.RunInitBeforeScan();
            this.FirstRunDbWrites.Config.Total.Zero();

            this.UserData.EnableQueues(Sdz3File.ModeType.Write);

            LogFile.Current.Write("Running Data Collectors.");
            // The stopwatch covers the collector, update, report and info-doc phases but not the
            // before-scan work, so the seconds reported below exclude that work.
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            if (ScanError.IsError) {
                return;
            }

            this.RunScan(isCollectors: true);
            if (ScanError.IsError) {
                return;
            }

            // OsInfo is a process-wide instance, and its IsSent flag limits its ping to one send
            // even if DoScan runs again.
            if (!OsInfo.Current.IsSent) {
                OsInfo.Current.Send(0);
                OsInfo.Current.IsSent = true;
            }


            LogFile.Current.Write("Data Collectors completed, flushing queues.");

            this.UserData.FlushQueues(null);
            this.FirstRunDbWrites.Config.Total.Zero();

            LogFile.Current.Write("Updating database after Data Collection");
            // UpdateData2 works on what the flush just above stored.
            new UpdateData2(this.UserData.DbConfig, this.UserData.DbConfig.PlatformId).InDatabase();
            if (ScanError.IsError) {
                return;
            }

            this.FirstRunDbWrites.Config.Total.Zero();

            LogFile.Current.Write("Running Reports");
            // Reports read the collected data, so the queues switch to read mode here and back to
            // write mode before the info documents are flushed.
            this.UserData.EnableQueues(Sdz3File.ModeType.Read);
            this.RunScan(isCollectors: false);

            LogFile.Current.Write("Writing InfoDocs to the archive");
            this.UserData.EnableQueues(Sdz3File.ModeType.Write);
            CreateInfoDocs.FlushQueue(this.UserData);

            LogFile.Current.Write("Updating the database that scanning has stopped");
            Scan.Current.StopScan(StatusType.Done);
            Scan.Current.Write(this.UserData.DbConfig);

            stopWatch.Stop();
            TimeSpan ts = stopWatch.Elapsed;
            // Convert.ToInt64 rounds to the nearest whole second, so 12.6 seconds becomes 13.
            var seconds = System.Convert.ToInt64(ts.TotalSeconds);

            LogFile.Current.Write("InfoDocs completed, waiting for UserData.FlushQueues() to complete.");
            this.UserData.FlushQueues(null);
            new TopCmds().Create(seconds, config).Send(0);

            LogFile.Current.Write("Send telemetry for the scan time.");

            var uiAction = new UiActionProductsTimed(seconds, this.Products);
            uiAction.Activity = UiActivityType.Scan;
            uiAction.Category = CategoryType.Scan;
            uiAction.Mode = UiModeType.Ui;
            uiAction.ProductCnt = this.Products.Count;
            uiAction.Seconds = seconds;
            JsonPing.Send(uiAction);

            LogFile.Current.Write("Stopping all IpcProcesses");
            Ipc.IpcProcesses.Current.StopAll();

            LogFile.Current.Write("Data Collection Scan Complete");
            LogFile.Current.Flush();
        }

        void RunInitBeforeScan() {
            foreach (var prod in this.Products) {
                prod.InitBeforeScan(this.UserData);
            }
        }

        /// <summary>
        /// Base-engine products are left out of both the list and the count, so three other
        /// products give "Collecting data for 3 components".
        /// </summary>
        void Initialize() {
            var list = new List<string>();
            foreach (var prod in this.Products) {
                if (prod.Type != Database.Models.DalreLin.SdProduct.Enums.ProductType.BaseEngine) {
                    list.Add(prod.DisplayName);
                }
            }

            Scan.Current.UpdateDescription($"Collecting data for {list.Count} components");
            // UpdateComponets appends, so a second scan in the same process adds to the names from
            // the first.
            Scan.Current.UpdateComponets(list);
        }

        void BeforeScan() {
            this.WaitMessage = new Message(string.Empty, this.FirstRunDbWrites.Config.CancellationToken);
            this.FirstRunDbWrites.Enqueue(this.BeforeScanCmds);
            this.FirstRunDbWrites.Run(isSingleThread: false);
        }

        /// <summary>
        /// The new RunDbWrites2 shares the first one's config, and with it the total and the
        /// cancellation token. GetWriters yields lazily, so if it throws, the writers already
        /// enqueued stay queued and still run after the exception is logged.
        /// </summary>
        void RunScan(bool isCollectors) {
            this.FirstRunDbWrites.Config.Total.SetTotal(0);
            var runDbWrites = new RunDbWrites2();
            runDbWrites.Init(this.FirstRunDbWrites.Config);

            this.WaitMessage = new Message(string.Empty, this.FirstRunDbWrites.Config.CancellationToken);
            try {
                var writters = this.GetWriters(isCollect: isCollectors);
                foreach (var writer in writters) {
                    runDbWrites.Enqueue(writer);
                }
            }
            catch (Exception e) {
                LogFile.Current.Write(e);
            }

            // Add any database writes that RunLogProduct created
            if (isCollectors && LogSession.Current.DbWrites.Count > 0) {
                foreach (var dbWrite in LogSession.Current.DbWrites) {
                    runDbWrites.Enqueue(dbWrite);
                }
                LogSession.Current.DbWrites.Clear();
            }
            if (!isCollectors) {
                LogFile.Current.Write("Running the reports single threaded");
            }
            runDbWrites.Run(isSingleThread: !isCollectors);
        }

        /// <summary>
        /// For each product, picks the loader for the phase and the product's installed state,
        /// skipping products with no loader for that state. ReadDbWrites is only reached as RunScan
        /// enumerates the results.
        /// </summary>
        IEnumerable<DbWriteCmd> GetWriters(bool isCollect) {
            foreach (var product in this.Products) {
                LoadDbWriters loaderDbWriter = null;
                if (isCollect == true) {
                    loaderDbWriter = product.SdProduct.IsInstalled ? product.InstalledDbWrites : product.NotInstalledDbWrites;
                }
                else {
                    loaderDbWriter = product.SdProduct.IsInstalled ? product.InstalledReports : product.NotInstalledReports;
                }

                if (loaderDbWriter == null) {
                    continue;
                }

                foreach (var writer in loaderDbWriter.ReadDbWrites(this.UserData)) {
                    yield return writer;
                }
            }
        }

        /// <summary>
        /// A type that differs from the current title starts a new stage: count is added to
        /// Collected, Written resets to 0, the timer restarts and the message is published to the
        /// cache. Later calls with the same type set Written to Collected minus count, so with
        /// Collected 10 and count 4, Written becomes 6.
        /// </summary>
        private void WaitMessages(string type, int count) {
            if (this.WaitMessage == null) {
                return;
            }
            if (this.WaitMessage.Title != type) {
                this.WaitMessage.SetTitle(type);
                this.WaitMessage.AddToCollected(count);
                this.WaitMessage.SetWritten(0);
                this.WaitMessage.StartTimer();
                this.MessageCache?.AddOrUpdate(this.WaitMessage);
            }
            else {
                this.WaitMessage.SetWritten(this.WaitMessage.Collected - count);
            }
        }
    }
}
