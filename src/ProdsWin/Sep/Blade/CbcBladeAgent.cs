/*
 * Registers a product whose InstalledDbWrites and InstalledReports each name an embedded XAML
 * resource in the ProdsWin assembly. InitDbEntries passes the detected base registry key to
 * MapIdsCbcBlade to queue its map entries. IsInstalled reports presence by testing whether either
 * of two registry keys opens in the 64-bit view.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Collect.Products.Win.Sep.Blade;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Detect;
using Diag.Lib;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Blade
{
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		public class CbcBladeAgent : Diag.Product
		{
				#region InstalledDbWriters

				public override LoadDbWriters InstalledDbWrites =>
						new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Sep.Blade.CbcBladeCollection.xaml");

				public override LoadDbWriters InstalledReports =>
						new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Sep.Blade.CbcBladeReportsInstalled.xaml");

				#endregion

				public CbcBladeAgent(SdProduct sdProduct) : base(sdProduct)
				{
				}

				#region InitDbEntries

				public override void InitDbEntries(UserData userData)
				{
						// A failure while reading the base key or queuing entries is only logged,
						// so the exception never reaches the caller.
						try
						{
								string baseKey = DetectEasPlugin.GetBaseRegKey();
								MapIdsCbcBlade.Add(userData, baseKey);
						}
						catch (Exception e)
						{
								LogFile.Current.Write(e);
						}
				}
				#endregion

				#region InstalledCheck

				internal static bool IsInstalled()
				{
						// The second path is tried only when the first does not open, and the
						// method returns true as soon as either key opens.
						return IsInstalled(@"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Enterprise Agent\public_opstate\cbc_blade") ||
							   IsInstalled(@"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Endpoint Agent Platform\public_opstate\cbc_blade");
				}

				private static bool IsInstalled(string path)
				{
						try
						{
								// A null key means the path does not exist in the 64-bit registry
								// view, which counts as not installed.
								using (RegKey key = RegKey.Open(OsRedirection.Key64, path))
								{
										if (key == null)
										{
												return false;
										}

										return true;
								}
						}
						catch (Exception e)
						{
								// An exception while opening the key is logged and falls through
								// to return false.
								LogFile.Current.Write(e);
						}

						return false;
				}


				#endregion
		}
}
