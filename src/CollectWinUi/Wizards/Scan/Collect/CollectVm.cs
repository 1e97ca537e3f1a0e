/*
 * Drives the "Collect" wizard step, which shows live progress while a derived class runs the data
 * collection on a background task. OnActivated shows only the Cancel button, then binds the
 * elapsed seconds, the "N of M" command count and a message list sorted by start time. The run
 * state is held in static fields and reset under a lock only when no script is running. A
 * reactivated step therefore attaches to the counters and message cache of the run already going.
 * The derived OnRunScript reports the end by setting IsScanDone, which fires the wizard's Next
 * command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static Diag.Archive.Sdz3File;
using Diag.Collect.Lib;
using Diag.Collect.Win.BeforeProducts;
using Diag.Collect.Win.Ui.Wizards.ForSupportWizard;
using Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;
using Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lang;
using Diag.Script;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
namespace Diag.Collect.Win.Ui.Wizards.Scan.Collect
{
	public abstract class CollectVm : WizardViewModel, IForSupportWizardDto
	{
		public const string StepTitleId = "Collect";
		[ReactiveAttribute]
		public bool IsScanError { get; set; }

		[ReactiveAttribute]
		public string ScanCancelText { get; set; }

		[ReactiveAttribute]
		public string ScanErrorText { get; set; }

		[ReactiveAttribute]
		public bool IsScanDone { get; set; }

		[ReactiveAttribute]
		public string SectionTitle { get; set; }

		[ReactiveAttribute]
		public string CollectionStatusTitle { get; set; }

		[ReactiveAttribute]
		public string SecondsTitle { get; set; }

		[ReactiveAttribute]
		public int Seconds { get; set; }

		[ReactiveAttribute]
		public string CountOfYStr { get; set; }

		[ReactiveAttribute]
		public double CmdsTotal { get; set; }

		[ReactiveAttribute]
		public double CmdsCount { get; set; }


		public ForSupportWizardDto ForSupportWizardDto { get; set; }

		/// <summary>
		/// Guards the static run state below, so that checking _isRunningScript and resetting the
		/// shared fields happen as one step.
		/// </summary>
		private static readonly object _lock = new object();
		protected Message _waitingMessage;
		protected UserData _userData;
		protected ScanOptionsVm _scanOptionsVm;
		protected static bool _isRunningScript;
		protected Total _total;
		private static Total _totalStatic;
		protected static ISourceCache<Message, int> _messageCache;
		private IObservableCache<Message, int> _messageObservableCache;
		private static DateTime _started;
		/// <summary>
		/// Observable.Interval is cold, so each activation's subscription starts its own one-second
		/// timer; all of them read the shared _started.
		/// </summary>
		private static readonly IObservable<long> _timer = Observable.Interval(TimeSpan.FromMilliseconds(1000.0));
		private ReadOnlyObservableCollection<Message> _messages;
		public ReadOnlyObservableCollection<Message> Messages => _messages;
		public CollectVm(WizardVm wizardVm, ForSupportWizardDto forSupportWizardDto, ScanOptionsVm scanOptionsVm, UserData userData)
			: base(wizardVm)
		{
			ForSupportWizardDto = forSupportWizardDto;
			_scanOptionsVm = scanOptionsVm;
			_userData = userData;
			SectionTitle = "Collect";
			CollectionStatusTitle = "Collection Status";
			SecondsTitle = "Seconds";
			CountOfYStr = string.Empty;
		}
		protected override void OnActivated(CompositeDisposable disposables)
		{
			base.WizardVm.CancelButton.IsVisible = true;
			base.WizardVm.NextButton.IsVisible = false;
			base.WizardVm.BackButton.IsVisible = false;
			// The shared total, start time and message cache are recreated only when no script is
			// running. A step reopened mid-run reuses them, so its counters and messages carry on
			// rather than restart at zero.
			lock (_lock)
			{
				if (!_isRunningScript)
				{
					_userData.EnableQueues(ModeType.Write);
					_started = DateTime.Now;
					_totalStatic = new Total();
					_messageCache = new SourceCache<Message, int>((Message key) => key.Id);
				}
				_total = _totalStatic;
			}
			_timer.ObserveOn(RxApp.MainThreadScheduler).Subscribe(delegate
			{
				// Counted from the shared start time, not from this activation, so a reopened step
				// shows the full run time.
				Seconds = (int)(DateTime.Now - _started).TotalSeconds;
				// Checking IsScanError first means the error texts are filled in once, on the
				// first tick after ScanError reports a failure.
				if (!IsScanError && ScanError.IsError)
				{
					EnableErrorScanMessage();
				}
			}).DisposeWith(disposables);
			this.WhenAnyValue((CollectVm p) => p._total.TotalCmd, (CollectVm p) => p._total.Count).ObserveOn(RxApp.MainThreadScheduler)
				.Subscribe(delegate
				{
					CmdsCount = _total.Count;
					CmdsTotal = _total.TotalCmd;
					// The shown total never drops below the count: with Count 12 and TotalCmd 10,
					// both become 12 and the text reads "12 of 12".
					if (CmdsCount > CmdsTotal)
					{
						CmdsTotal = CmdsCount;
					}
					CountOfYStr = $"{CmdsCount} of {CmdsTotal}";
				})
				.DisposeWith(disposables);
			_messageObservableCache = _messageCache.Connect().AsObservableCache().DisposeWith(disposables);
			// AutoRefresh re-sorts and rebinds when a message's properties change. Messages added
			// to the shared cache from the background task reach the bound list on the UI thread.
			_messageObservableCache.Connect().ObserveOn(RxApp.MainThreadScheduler).AutoRefresh(null, null, null)
				.Sort(SortExpressionComparer<Message>.Ascending((Message p) => p.Started))
				.Bind(out _messages)
				.Subscribe(delegate
				{
				})
				.DisposeWith(disposables);
			this.WhenAnyValue((CollectVm p) => p.IsScanDone).ObserveOn(RxApp.MainThreadScheduler).Subscribe(delegate(bool p)
			{
				// Moving on happens only through this subscription; OnDeactivation sets IsScanDone
				// back to false so a later run can trigger it again.
				if (p)
				{
					base.WizardVm.NextButton.Command.Execute(null);
				}
			})
				.DisposeWith(disposables);
			// Checked again under the lock so that only one background run can start while the
			// flag is set.
			lock (_lock)
			{
				if (!_isRunningScript)
				{
					LogFile.Current.Write("XYZ CollectVM OnActivated DO OnRunScript");
					_isRunningScript = true;
					Task.Run(OnRunScript);
				}
			}
		}
		protected abstract void OnRunScript();
		protected void RunInitBeforeScan(List<Diag.Product> products)
		{
			foreach (Diag.Product product in products)
			{
				product.InitBeforeScan(_userData);
			}
		}
		/// <summary>
		/// Builds a set of the optional commands the user unchecked, each mapped to true. Every
		/// optional command, checked or not, also gets a cache record with WasRun queued to
		/// dbConfig. Dictionary.Add throws if two optional commands share the same Cmd.
		/// </summary>
		protected Dictionary<string, bool> GetCmdsNotRun(DbConfig dbConfig)
		{
			Dictionary<string, bool> result = new Dictionary<string, bool>();
			foreach (OptionalCmd item in _scanOptionsVm.OptionalCmds)
			{
				if (!item.IsChecked)
				{
					result.Add(item.Cmd, value: true);
				}
				SdCmdOptionalCache sdCmdOptionalCache = new SdCmdOptionalCache
				{
					Cmd = item.Cmd,
					Title = item.Title,
					WasRun = item.IsChecked
				};
				dbConfig.Enqueue(sdCmdOptionalCache);
			}
			return result;
		}
		protected List<Diag.Product> GetProductsToScan()
		{
			IEnumerable<TreeProdComponent> enumerable = from p in ForSupportWizardDto.FlattenTree()
				where p.IsChecked == true && p.Product != null
				select p;
			List<Diag.Product> list = new List<Diag.Product>();
			foreach (TreeProdComponent item in enumerable)
			{
				list.Add(item.Product);
			}
			// The always-present products (the tool and the OS) are not in the tree; they are added
			// when selected, as the silent run does.
			list.AddRange(_userData.DbProducts.Products.Items.Where((Diag.Product p) => p.SdProduct.IsDetectionSkipped && p.SdProduct.IsInstalled && p.IsSelected));
			// Installed third-party products are added whatever the tree's check state.
			list.AddRange(_userData.DbProducts.ThirdParties.FindAll((Diag.Product p) => p.SdProduct.IsInstalled));
			return list;
		}
		protected void LogProductsToScan(List<Diag.Product> products)
		{
			StringBuilder alvovioProducts = new StringBuilder();
			StringBuilder thirdPartyProducts = new StringBuilder();
			foreach (Diag.Product item in products)
			{
				(item.SdProduct.ProductType == SdProduct.Enums.ProductType.ThirdParty ? thirdPartyProducts : alvovioProducts).AppendDelimited(item.SdProduct.ProductShortNameStr + " (" + item.SdProduct.ProductTitle + ")", ", ");
			}
			LogFile.Current.Write("Collecting Alvovio products: " + alvovioProducts);
			LogFile.Current.Write("Collecting Third Party products: " + thirdPartyProducts);
		}
		protected void BeforeScan(IDbConfig dbConfig)
		{
			LogFile.Current.Write($"DalreLin Info for ProcessorCount: {SdProcessor.Count}");
			RunDbWrites2 runDbWrites = new RunDbWrites2();
			// A configured initial thread count of 1 replaces the whole setting with (1, 1, 1);
			// any other value is used as configured.
			ConfigConcurrent concurrent = ((ForSupportWizardDto.ScanUserOptions.ConcurrentThreads.Initial != 1) ? ForSupportWizardDto.ScanUserOptions.ConcurrentThreads : new ConfigConcurrent(1, 1, 1));
			Config config = new Config(runDbWrites.Id, _total, _userData, _messageCache, CancellationToken.None, LangService.Current.Iso, concurrent);
			runDbWrites.Init(config);
			// Its empty title means the first WaitMessages call with a non-empty type takes the
			// setup branch.
			_waitingMessage = new Message(string.Empty, config.CancellationToken);
			// Queues the fixed set of pre-product collectors and runs them through the same total
			// and message cache the UI is bound to.
			runDbWrites.Enqueue(BeforeProductScan.Collectors);
			runDbWrites.Run(false);
		}
		/// <summary>
		/// Shows queue-flush progress through one reused message. On a new type it sets the title,
		/// passes count minus Collected to AddToCollected, zeroes Written, restarts the timer and
		/// publishes the message. Repeat calls set Written to Collected minus count, so count is
		/// the remaining amount: with Collected 10 and count 4, Written becomes 6.
		/// </summary>
		protected void WaitMessages(string type, int count)
		{
			if (_waitingMessage.Title != type)
			{
				_waitingMessage.SetTitle(type);
				_waitingMessage.AddToCollected(count - _waitingMessage.Collected);
				_waitingMessage.SetWritten(0);
				_waitingMessage.StartTimer();
				_messageCache.AddOrUpdate(_waitingMessage);
			}
			else
			{
				_waitingMessage.SetWritten(_waitingMessage.Collected - count);
			}
		}
		protected void EnableErrorScanMessage()
		{
			ScanCancelText = "Canceling as unable to continue collecting data:";
			ScanErrorText = GetScanErrorText();
			IsScanError = true;
		}
		internal static string GetScanErrorText()
		{
			// Only the disk-full case has its own text; every other known error falls to "Unknown
			// Error".
			switch (ScanError.KnownError)
			{
			default:
				return "Unknown Error";
			case ScanError.KnownErrorTypes.DiskFull:
				return "Out of Disk Space";
			}
		}
		protected override void OnDeactivation()
		{
			Seconds = 0;
			IsScanDone = false;
		}
	}
}
