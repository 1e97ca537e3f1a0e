/*
 * Defines the SepBlade product: a view path, short-name helpers, XAML resources for data writers
 * and reports, and a static Current that points at the most recently built instance. InitDbEntries
 * queues map entries through MapIdsSepBlade. InitBeforeScan, which InitForSelect also calls, looks
 * up the "Esa.Dir.BaseDefinitions" map entry and copies SepBladeIsolate into that directory. It
 * does this at most once per instance, and the lookup must already resolve for the copy to happen.
 */
using System;
using Diag.Database.Models.DalreLin;
using static Diag.ProductName;
using Diag.Lib;
using Diag.Collect.Win.Api.Registry;
using Microsoft.Win32;
using Diag.Collect.Win.Detect;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Blade
{
		public class EpBlade : Diag.Product
		{
				#region IsBaseView

				internal static string BaseView => @"Applications\Endpoint Protection";

				#endregion

				#region ShortName

				internal static string ShortNameStr => ProductShortName.SepBlade.ToString();

				internal static ProductShortName ShortName => ProductShortName.SepBlade;

				#endregion

				#region Current

				/// <summary>
				/// This stays null until an EpBlade is constructed, and each later construction
				/// replaces it.
				/// </summary>
				internal static EpBlade Current { get; private set; }

				#endregion

				#region HasLoggingUi
				public override bool HasLoggingUi => false;
				#endregion
				public override LoadDbWriters InstalledDbWrites =>
						new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Sep.Blade.EpBladeCollection.xaml");

				public override LoadDbWriters InstalledReports =>
						new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Sep.Blade.SepBladeReportsInstalled.xaml");


				public EpBlade(SdProduct sdProduct) : base(sdProduct)
				{
						Current = this;
				}

				#region InitDbEntries

				public override void InitDbEntries(UserData userData)
				{
						try
						{
								string baseKey = DetectEasPlugin.GetBaseRegKey();
								MapIdsSepBlade.Add(userData, baseKey);
						}
						catch (Exception e)
						{
								LogFile.Current.Write(e);
						}
				}
				#endregion
				#region InitBeforeScan

				/// <summary>
				/// This flag is set only after a copy succeeds, so a call that found no directory
				/// is retried on the next call.
				/// </summary>
				private bool _isInitBeforeScan;
				public override void InitBeforeScan(UserData userData)
				{
						if (_isInitBeforeScan)
						{
								return;
						}

						string directory = userData.SdMaps.Find("Esa.Dir.BaseDefinitions");
						// When the map entry is absent, the method returns without copying and
						// leaves the flag false.
						if (directory == null)
						{
								return;
						}

						SepBladeIsolate.Copy(userData.ExecutionDir, directory);
						_isInitBeforeScan = true;
				}
				#endregion
				#region InitForSelect

				public override void InitForSelect(UserData userData)
				{
						// Selection goes through the same one-time copy as a scan, so whichever
						// runs first does the work.
						InitBeforeScan(userData);
				}
				#endregion
		}
}
