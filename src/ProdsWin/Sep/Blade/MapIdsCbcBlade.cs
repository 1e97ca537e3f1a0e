/*
 * Queues SdMapCache entries, each tagged with Source, into userData.DbConfig. Two entries come
 * from the registry values CbcDefsDir and APPDATA under the given base key's Common
 * Client\PathExpansionMap subkey. Two more fixed entries, the view path and the short name, are
 * queued after the registry work, so they are added even when it fails.
 */
using System;

using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Sep.Blade
{
		internal class MapIdsCbcBlade
		{
				#region DefsBase

				internal const string DefsBaseDir = "CbcBlade.Dir.DefsBase";

				#endregion
				#region Plugins

				internal const string PluginsDir = "CbcBlade.Dir.Plugins";

				#endregion

				internal static void Add(UserData userData, string baseRegKey)
				{
						try
						{
								using (RegKey key = RegKey.Open(OsRedirection.Key64,
										baseRegKey + @"\Common Client\PathExpansionMap"))
								{
										// A missing key makes both values null through the
										// null-conditional, and neither directory entry is queued.
										RegValue value = key?.GetValue(@"CbcDefsDir");
										if (value != null)
										{
												// The stored path is the parent of CbcDefsDir, so
												// "D:\Defs\Cbc" becomes "D:\Defs".
												string path = System.IO.Path.GetDirectoryName(value.StringValue);
												userData.DbConfig.Enqueue(new SdMapCache(DefsBaseDir, path, Source));
										}

										RegValue appData = key?.GetValue(@"APPDATA");
										if (appData != null)
										{
												// The relative path is appended, so "C:\Data"
												// becomes "C:\Data\sef\plugins\cbc".
												string path = System.IO.Path.Combine(appData.StringValue,
														@"sef\plugins\cbc");
												userData.DbConfig.Enqueue(new SdMapCache(PluginsDir, path, Source));
										}
								}
						}
						catch (Exception e)
						{
								LogFile.Current.Write(e);
						}

						// This call sits outside the try, so it runs even when opening the key or
						// reading a value threw.
						userData.DbConfig.Enqueue(new SdMapCache("CbcBlade.View.Base",
								@"Applications\Carbon Black Cloud Endpoint\Other Data", Source));
						userData.DbConfig.Enqueue(new SdMapCache("CbcBlade.Info.ShortName",
								ProductShortName.CbcBlade.ToString(), Source));
				}

				private const string Source = "ProdsWin.MapIdsCbcBlade";
		}
}
