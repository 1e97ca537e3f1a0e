/*
 * Runs product detection once, then files, initializes and selects the detected products and
 * reports their status before signalling completion. StartAsync runs Start on a thread-pool task.
 * Start detects and converts products, lets each product disable others, and files the enabled
 * ones into UserData's ThirdParties or Products lists. It then runs per-product database and
 * select-time initialization in parallel, picks products for collection from the "sd-prod"
 * command-line argument, and sends status pings. DetectionCompleted fires at the end of Start
 * whether these steps succeed or throw. On a reboot run the queues are not switched to write mode
 * and per-product initialization is skipped, but SdMaps is still refilled.
 */
using Diag.Archive;
using Diag.CmdLineCommands;
using Diag.Collect.Product;
using Diag.Collect.Telemetry;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using DynamicData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Diag.Collect.Services
{
	/// <summary>
	/// Used by the Collect UX to accelerate product detection by doing it
	/// before the app UI is even shown, which is important on slower, older
	/// computers and slower media like USB3 2.5" external drives. 
	/// </summary>
	public class DetectService
	{
		/// <summary>
		/// Fired from both the success path and the exception path of Start, so listeners are
		/// released even when detection fails.
		/// </summary>
		public OneTimeEvent DetectionCompleted { get; } = new OneTimeEvent();
		public static DetectService Current { get; } = new DetectService();


		DetectProducts _detectProducts;
		Task _task;

		/// <summary>
		/// Initializes new  <see cref="Diag.Product"/> instances based
		/// on <see cref="SdProduct"/> (AKA database product rows).
		/// </summary>
		public void Start(DetectProducts detectProducts, UserData userData)
		{
			try
			{
				// Write queues are enabled only on a fresh run; on reboot the flag is instead
				// handed to Convert so conversion can take the reboot path.
				if (!userData.IsReboot)
					userData.EnableQueues(Sdz3File.ModeType.Write);

				LogFile.Current.Write("DetectService Starting product detection");
				_detectProducts = detectProducts;
				_detectProducts.Detect();
				var products    = _detectProducts.Convert(userData.IsReboot);

				// Disable unsupported and unselected products.
				foreach (var product in products)
					product.DisableProducts(userData, products);

				// Only products that have an SdProduct row that is not disabled are filed: enabled
				// third-party AV products go to ThirdParties and every other enabled product goes
				// to Products. Products without a row go to neither list.
				foreach (var product in products)
				{
					if (product.SdProduct != null)
					{
						if (product.Type == SdProduct.Enums.ProductType.ThirdPartyAV && !product.SdProduct.IsDisabled)
							userData.DbProducts.ThirdParties.Add(product);
						else if (!product.SdProduct.IsDisabled)
							userData.DbProducts.Products.Add(product);
					}
				}

				userData.ProductName.InitTitles(userData.DbConfig);
				userData.FamilyName.InitTitles(userData.DbConfig);

				LogFile.Current.Write("Run product InitDbEntries");
				// Order matters: database entries are initialized and flushed before select-time
				// initialization, and selection and pings run only after both, on the same product
				// list.
				InitDbEntries(products, userData);
				LogFile.Current.Write("Run product InitForSelect");
				InitForSelect(products, userData);
				LogFile.Current.Write("Run SelectForCollection");
				SelectForCollection(products, userData);
				LogFile.Current.Write("Run SendProductStatusPing");
				SendProductStatusPing(products);
				LogFile.Current.Write("DetectService Fires DetectionCompleted event");
				DetectionCompleted.Fire(this, EventArgs.Empty);
			}
			catch (Exception e)
			{
				// Any exception from the steps above is logged and sent as telemetry, and the
				// completion event is still fired so waiting code is not left blocked.
				var msg = "DetectService Fires DetectionCompleted event due to exception";
				LogFile.Current.Write(e, msg);
				e.SendTelemetry(new ObjectName().FullName, msg );
				DetectionCompleted.Fire(this, EventArgs.Empty);
			}

		}

		/// <summary>
		/// On a fresh run, calls InitDbEntries in parallel on every installed, enabled product and
		/// then flushes the queues. On reboot it only refills SdMaps from DbConfig. A failure in
		/// one product is logged and sent as telemetry under that product's display name without
		/// stopping the others.
		/// </summary>
		void InitDbEntries(List<Diag.Product> list, UserData userData)
		{
			if (!userData.IsReboot)
			{
				userData.EnableQueues(Sdz3File.ModeType.Write);
				try
				{
					Parallel.ForEach(list, product =>
					{
						try
						{
							if (product.SdProduct.IsInstalled && !product.SdProduct.IsDisabled)
								product.InitDbEntries(userData);
						}
						catch (Exception e)
						{
							var msg = $"Product: {product.DisplayName}";
							LogFile.Current.Write(e, msg);
							e.SendTelemetry(new ObjectName().FullName, msg);
						}
					});
				}
				catch (Exception e)
				{
					LogFile.Current.Write(e);
				}
				// Runs after the parallel loop has finished, so the writes queued by all products,
				// including those that failed part-way, are flushed together.
				userData.FlushQueues();
			}
			// Refilled on both the fresh and the reboot path, so SdMaps reflects the database
			// after this step.
			userData.SdMaps.Fill(userData.DbConfig);
		}

		/// <summary>
		/// Same pattern as InitDbEntries, but calls InitForSelect, and an exception escaping the
		/// parallel loop is also sent as telemetry.
		/// </summary>
		void InitForSelect(List<Diag.Product> list, UserData userData)
		{
			if (!userData.IsReboot)
			{
				userData.EnableQueues(Sdz3File.ModeType.Write);
				try
				{
					Parallel.ForEach(list, product =>
					{
						try
						{
							if (product.SdProduct.IsInstalled && !product.SdProduct.IsDisabled)
								product.InitForSelect(userData);
						}
						catch (Exception e)
						{
							var msg = $"Product: {product.DisplayName}";
							LogFile.Current.Write(e, msg);
							e.SendTelemetry(new ObjectName().FullName, msg);
						}
					});
				}
				catch (Exception e)
				{
					LogFile.Current.Write(e);
					e.SendTelemetry(new ObjectName().FullName);
				}
				userData.FlushQueues();
			}
			userData.SdMaps.Fill(userData.DbConfig);
		}

		void SelectForCollection(List<Diag.Product> products, UserData userData)
		{
			var arg = Properties.Current.CmdLine.FindCommand<CmdLineStrArg>("sd-prod");
			// If the argument is known but not given on the command line, the selection falls back
			// to every installed, displayed, enabled product.
			if (arg?.IsPresent == false)
			{
				SelectInstalledForCollection(products);
				return;
			}

			// The argument is split on commas with empty entries dropped and lowercased, so
			// "Abc,,Def" becomes ["abc", "def"]. A value such as "," yields an empty list and also
			// falls back to the installed selection.
			var argList = arg?.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.ToLower()).ToList();
			if (argList?.Count == 0)
			{
				SelectInstalledForCollection(products);
				return;
			}

			// Every product is set explicitly. A product is selected only if its lowercased short
			// name is in the list and it is installed, displayed and not disabled; all others are
			// deselected.
			foreach (var product in products)
			{
				if (product.SdProduct != null && argList.TrueForAny(p => p == product.SdProduct.ProductShortNameStr.ToLowerInvariant()))
				{
					if (product.SdProduct.IsInstalled && product.SdProduct.IsDisplayed && !product.SdProduct.IsDisabled)
						product.IsSelected = true;
					else
						product.IsSelected = false;
				}
				else
				{
					product.IsSelected = false;
				}
			}
		}

		/// <summary>
		/// Queues one ProductStatus per installed product that is not third-party AV, then calls
		/// Send once, even if nothing was queued. Given this filter, Status is always Installed and
		/// ProdType is always AlvovioProduct.
		/// </summary>
		void SendProductStatusPing(List<Diag.Product> products)
		{
			foreach (var p in products)
			{
				if (p.SdProduct != null && p.SdProduct.IsInstalled && p.SdProduct.ProductType != SdProduct.Enums.ProductType.ThirdPartyAV)
				{
					var pingProduct = new ProductStatus
					{
						ShortName = p.SdProduct.ProductShortNameStr,
						Status    =  p.SdProduct.IsInstalled ? Diag.Telemetry.ProductStatus.Installed : Diag.Telemetry.ProductStatus.NotInstalled,
						ProdType  =  p.SdProduct.ProductType == SdProduct.Enums.ProductType.ThirdPartyAV ? Diag.Telemetry.ProductType.ThirdParty : Diag.Telemetry.ProductType.AlvovioProduct,
						Version = p.SdProduct.VersionDotted
					};

					ProductStatusPings.Current.Add(pingProduct);
				}
			}
			ProductStatusPings.Current.Send();
		}

		/// <summary>
		/// Only sets IsSelected to true and never clears it, so products that fail the test keep
		/// whatever selection they already had.
		/// </summary>
		void SelectInstalledForCollection(List<Diag.Product> products)
		{
			foreach (var product in products)
			{
				if (product.SdProduct != null && product.SdProduct.IsInstalled && product.SdProduct.IsDisplayed && !product.SdProduct.IsDisabled)
					product.IsSelected = true;
			}
		}

		public void StartAsync(DetectProducts detectComponents, UserData userData)
		{
			LogFile.Current.Write("DetectService StartAsync Starting product detection");
			// Returns without waiting; completion is signalled through DetectionCompleted, not by
			// awaiting the stored task.
			_task = Task.Run(() => Start(detectComponents, userData));
		}
	}
}
