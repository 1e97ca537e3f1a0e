/*
 * Records the endpoint base folder from the PathExpansionMap registry key, plus fixed view and
 * short-name entries, as directory map entries.
 */
using Diag.Collect.Win.Api.Registry;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using static Diag.ProductName;
using Diag.Script;
using Microsoft.Win32;
using System;

namespace Diag.Collect.Products.Win.Xdr
{
	internal class MapIdsXdr
	{
		/// <summary>
		/// Tags every entry this class enqueues, giving ProdsWin.MapIdsXdr.
		/// </summary>
		const string Source = nameof(ProdsWin) + "." + nameof(MapIdsXdr);
		internal const string XdrBaseDir = "EndpointXDR.Dir.XdrBase";

		internal static void Add(UserData userData, string baseRegKey)
		{
			try
			{
				// A missing key skips only the base folder entry; the view and short-name entries
				// below are still enqueued.
				using (RegKey regKey = RegKey.Open(OsRedirection.Win64, baseRegKey + @"\Common Client\PathExpansionMap", false))
				{
					if (regKey != null)
					{
						// BASEDIR is used when present, otherwise INSTALLDIR64; unlike the
						// InstallRoot checks in MapIdsDcs, an empty string value is still
						// enqueued.
						RegValue appDataValue = regKey.GetValue("BASEDIR") ?? regKey.GetValue("INSTALLDIR64");
						if (appDataValue != null)
						{
							userData.DbConfig.Enqueue(new SdMapCache(XdrBaseDir, appDataValue.StringValue, Source));
						}
					}
				}
			}
			catch (Exception e)
			{
				LogFile.Current.Write(e);
			}

			userData.DbConfig.Enqueue(new SdMapCache("EndpointXDR.View.Base", @"Applications\Endpoint Security\Other Data", Source));
			userData.DbConfig.Enqueue(new SdMapCache("EndpointXDR.Info.ShortName", ProductShortName.EndpointXDR.ToString(), Source));
		}
	}
}
