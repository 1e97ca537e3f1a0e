/*
 * Reports whether one specific WSS root certificate, identified by its thumbprint, is present in
 * the collected certificate data. The lookup result alone sets the status, the title and a single
 * check: Error when the certificate is absent, Ok when it is found.
 */
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Database.Models.Win;
using System.Security.Cryptography.X509Certificates;
using Diag.Database.Models.DalreLin;
using Diag.Reports.Wss;

namespace Diag.Facts.Wss {
	/// <summary>
	/// Gets the certificate for WSS.
	/// </summary>
	public class WssSslRootCert : FactCreator {
		/// <summary>
		/// The value is passed unchanged to FindByThumbprint, and being internal it can be reached
		/// from elsewhere in the assembly.
		/// </summary>
		internal const string Thumbprint = "2B4EAF4C71F5F27FBD8F0FB55C73ABC39F15147E";

		/// <summary>
		/// Fact ID
		/// </summary>
		public override string Id => "WssSslRootCert";

		protected override string NoDataTitle => "Unable to determine if the WSS SSL Root Certificate certificate is installed";

		protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact) {
			using (var dbReader = sdFile.DbFile.GetDbReader()) {
				// The product name and title are remapped to the WSS component before any text is
				// built, which replaces the title that Execute set.
				sdFact.ProductShortName = MapIdsWss.GetFindingShortName(sdFile.DbFile.DbData.SdMaps);
				ProductTitle = MapIdsWss.GetFindingComponentTitle(sdFile.DbFile.DbData.SdMaps, sdFile.DbFile.DbData.ProductName);
				NetX509Certificate root = NetX509Certificate.FindByThumbprint(dbReader, Thumbprint);
				// There is no no-data outcome here: a missing certificate record is reported as
				// Error, never as ErrorNoData.
				SdFact.Enums.Status status = root == null ? SdFact.Enums.Status.Error : SdFact.Enums.Status.Ok;

				sdFact.Status = status;
				sdFact.Fact = root == null ? "The WSS SSL Root Certificate is not installed" : "The WSS SSL Root Certificate is installed";
				string msg = root == null ? "The GarvaVex Systems Cloud Services Root certificate is not installed" : "The GarvaVex Systems Cloud Services Root certificate is installed";
				sdFact.SdFactChecks.Add(new SdFactCheckCache(status, msg));
			}

			return FactStatus.Ok();
		}
	}
}
