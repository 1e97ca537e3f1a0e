/*
 * Reports whether WSS considers this system protected, with a DNS lookup as a supporting check.
 * OnExecute remaps the fact's product name and title to WSS and loads WssStatus from the archive.
 * It then adds the DNS and protection checks and derives the title and status from them.
 */
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Reports.Wss;
using Diag.Reports.Wss.Findings;
using Diag.Wss;
using System.Linq;

namespace Diag.Facts.Wss {
	/// <summary>
	/// Looks at whether this system is protected.
	/// </summary>
	public class IsProtected : FactCreator {
		/// <summary>
		/// Fact ID
		/// </summary>
		public override string Id => "IsProtected";

		protected override string NoDataTitle => "Unable to determine if this system is protected";

		protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact) {
			sdFact.ProductShortName = MapIdsWss.GetFindingShortName(sdFile.DbFile.DbData.SdMaps);
			// This replaces the ProductTitle that Execute computed, so the titles and the no-data
			// text use the WSS component title.
			ProductTitle = MapIdsWss.GetFindingComponentTitle(sdFile.DbFile.DbData.SdMaps, sdFile.DbFile.DbData.ProductName);
			IsProtectedFindingStr factStr = IsProtectedFindingStr.Create(ProductTitle);

			WssStatus wssStatus = WssStatus.Load(sdFile.ArchiveReader, sdFile.Version);
			// Without a WssStatus the fact is no data, and neither the DNS check nor the
			// protection check is added.
			if (wssStatus == null) {
				sdFact.Fact = factStr.TitleNoData;
				sdFact.Status = SdFact.Enums.Status.ErrorNoData;
				return FactStatus.Ok();
			}

			using (var dbReader = sdFile.DbFile.GetDbReader()) {
				DnsResolved(sdFact, dbReader);
			}

			sdFact.SdFactChecks.Add(wssStatus.IsProtected ? new SdFactCheckCache(SdFact.Enums.Status.Ok, "This system is protected") : new SdFactCheckCache(SdFact.Enums.Status.Error, "This system is not protected"));

			// Only Error checks make the fact fail. A DNS lookup that returns no addresses is
			// ErrorNoData and leaves the result Ok.
			bool isError = sdFact.SdFactChecks.Any(p => p.Status == SdFact.Enums.Status.Error);
			sdFact.Fact = isError ? factStr.TitleError : factStr.TitleOk;
			sdFact.Status = isError ? SdFact.Enums.Status.Error : SdFact.Enums.Status.Ok;
			return FactStatus.Ok();
		}

		private void DnsResolved(SdFactCache sdFact, Database.IDbReader dbReader) {
			var addrs = NetDnsIpAddress.GetAddresses("pod.threatpulse.com", dbReader);
			if (addrs.Count == 0) {
				sdFact.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.ErrorNoData, "DNS returned no addresses for 'pod.threatpulse.com'"));
				return;
			}

			string list = addrs.ToDelimitedList(",");
			sdFact.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Ok, "DNS resolved 'pod.threatpulse.com' to " + list));
		}
	}
}
