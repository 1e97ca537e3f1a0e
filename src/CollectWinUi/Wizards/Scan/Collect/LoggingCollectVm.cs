/*
 * Runs a product-logging collection on the background task started by the base step, in fixed
 * stages. First the pre-product collectors run, the queues are flushed and the product maps and
 * directories are set up. Then the database commands gathered by the logging session run, the
 * queues are flushed and the database is updated. Last, the scan is marked complete, then timing
 * and usage telemetry is sent and IPC processes are stopped. A ScanError after any main stage ends
 * the run early, and exceptions are logged. In every case IsScanDone is set so the wizard moves
 * on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using static Diag.Archive.Sdz3File;
using Diag.Collect.Ipc;
using Diag.Collect.LogProd;
using Diag.Collect.Lib;
using Diag.Collect.Telemetry;
using Diag.Collect.Win.Ui.Wizards.ForSupportWizard;
using Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;
using Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct;
using Diag.Database;
using static Diag.Database.DbWriteQueue2;
using Diag.Database.Models.DalreLin;
using Diag.Lang;
using Diag.Script;
using Diag.Telemetry;
using Diag.Telemetry.Reporting;
namespace Diag.Collect.Win.Ui.Wizards.Scan.Collect
{
	public class LoggingCollectVm : CollectVm
	{
		public LoggingCollectVm(WizardVm wizardVm, ForSupportWizardDto forSupportWizardDto, ScanOptionsVm scanOptionsVm, UserData userData)
			: base(wizardVm, forSupportWizardDto, scanOptionsVm, userData)
		{
		}
		protected override void OnRunScript()
		{
			try
			{
				IDbConfig dbConfig = _userData.DbConfig;
				// Used here only for the telemetry payload and its product count.
				List<Diag.Product> productsLogged = GetProductsLogged();
				// The shared total is zeroed before each stage so the bound "N of M" text restarts
				// for that stage.
				_total.Zero();
				_userData.EnableQueues(ModeType.Write);
				BeforeScan(_userData.DbConfig);
				if (ScanError.IsError)
				{
					IsScanDone = true;
					return;
				}
				// Passing null flushes without progress; later flushes pass WaitMessages so the UI
				// shows what remains to write.
				_userData.FlushQueues(null);
				FromSdMap.Init(_userData, true);
				AlvovioDirs.Init(_userData.DbConfig.PlatformId);
				_total.Zero();
				_userData.EnableQueues(ModeType.Write);
				LogFile.Current.Write("Running Data Collectors.");
				// Times from the start of the command run to the point the scan is written as
				// complete, including the flushes in between.
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				RunScan();
				if (ScanError.IsError)
				{
					IsScanDone = true;
					return;
				}
				LogFile.Current.Write("Data Collectors completed, flushing queues.");
				_userData.FlushQueues(WaitMessages);
				_total.Zero();
				LogFile.Current.Write("Updating database after Data Collection");
				new UpdateData2(_userData.DbConfig, _userData.DbConfig.PlatformId).InDatabase();
				if (ScanError.IsError)
				{
					IsScanDone = true;
					return;
				}
				LogFile.Current.Write("Updating the database that scanning has stopped");
				_userData.EnableQueues(ModeType.Write);
				Diag.Collect.Scan.Current.StopScan(SdScan.Enums.StatusType.Complete);
				Diag.Collect.Scan.Current.Write(_userData.DbConfig);
				stopwatch.Stop();
				TimeSpan elapsed = stopwatch.Elapsed;
				// Convert.ToInt64 rounds to the nearest whole second, halves to even: 12.5 gives
				// 12 and 13.5 gives 14.
				long num = System.Convert.ToInt64(elapsed.TotalSeconds);
				_userData.FlushQueues(WaitMessages);
				new TopCmds().Create(num, _userData.DbConfig).Send(0);
				LogFile.Current.Write("Send telemetry for the scan time.");
				UiActionProductsTimed data = new UiActionProductsTimed(num, productsLogged)
				{
					Activity = UiActivityType.ProductLogging,
					Category = CategoryType.Usage,
					Mode = UiModeType.Collect,
					ProductCnt = productsLogged.Count,
					Seconds = num
				};
				JsonPing.Send(data);
				LogFile.Current.Write("Stopping all IpcProcesses");
				IpcProcesses.Current.StopAll();
				LogFile.Current.Write("Product Logging Scan Complete");
				LogFile.Current.Flush();
			}
			catch (Exception exception)
			{
				LogFile.Current.Write(exception);
			}
			IsScanDone = true;
		}
		/// <summary>
		/// Unlike GetProductsToScan, takes only checked tree products with logging enabled and
		/// skips the detection-skipped products. Installed third-party products are still added.
		/// </summary>
		protected List<Diag.Product> GetProductsLogged()
		{
			IEnumerable<TreeProdComponent> enumerable = from p in ForSupportWizardDto.FlattenTree()
				where p.IsChecked == true && p.Product != null && p.Product.IsLoggingEnabled
				select p;
			List<Diag.Product> list = new List<Diag.Product>();
			foreach (TreeProdComponent item in enumerable)
			{
				list.Add(item.Product);
			}
			list.AddRange(_userData.DbProducts.ThirdParties.FindAll((Diag.Product p) => p.SdProduct.IsInstalled));
			return list;
		}
		private void RunScan()
		{
			LogFile.Current.Write($"DalreLin Info for ProcessorCount: {SdProcessor.Count}");
			// The total starts at 0 for this stage; the count of commands run is tracked through
			// the config's _total.
			_total.SetTotal(0);
			RunDbWrites2 runDbWrites = new RunDbWrites2();
			ConfigConcurrent concurrent = ((ForSupportWizardDto.ScanUserOptions.ConcurrentThreads.Initial != 1) ? ForSupportWizardDto.ScanUserOptions.ConcurrentThreads : new ConfigConcurrent(1, 1, 1));
			Config config = new Config(runDbWrites.Id, _total, _userData, _messageCache, CancellationToken.None, LangService.Current.Iso, concurrent);
			runDbWrites.Init(config);
			_waitingMessage = new Message(string.Empty, config.CancellationToken);
			// Only commands captured by the logging session run in this stage. They are cleared
			// once queued, so a later run does not submit them again. With none captured, Run
			// still executes on an empty queue.
			if (LogSession.Current.DbWrites.Count > 0)
			{
				LogFile.Current.Write("Adding Commands from running Product Logging");
				foreach (DbWriteCmd dbWrite in LogSession.Current.DbWrites)
				{
					runDbWrites.Enqueue(dbWrite);
				}
				LogSession.Current.DbWrites.Clear();
			}
			runDbWrites.Run(false);
		}
	}
}
