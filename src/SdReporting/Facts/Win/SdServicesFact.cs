using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Realms;
using System.Linq;

namespace Diag.Facts.Win {
	/// <summary>
	/// Creates an fact for the service(s) that match the passed in product names
	/// </summary>
	public class SdServicesFact : FactCreator {
		/// <summary>
		/// Fact ID
		/// </summary>
		public override string Id => "Services";

		protected override string NoDataTitle => "Unable to determine the status of the " + ProductTitle + " services";

		/// <summary>
		/// Should only be used when you are generating facts on a <see cref="ProductName.ProductShortName.MsftOs"/>. It lets you work
		/// around issues around mapping operating systems to their Windows services that they run. 
		/// </summary>
		public string DataProductShortName { get; set; }

		protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact) {
			using (var dbReader = sdFile.DbFile.GetDbReader()) {
				// DataProductShortName, when set, overrides the enum name used to select the
				// collected services.
				string productShortName = DataProductShortName ?? ProductShortName.ToString();
				var services = dbReader.All<SdServiceStatus>().Filter("ProductShortNameStr == $0", productShortName);
				// Unlike other facts this returns Error, so callers see a failed status as well as
				// the ErrorNoData fact.
				if (!services.Any()) {
					SetNoData(sdFact);
					return FactStatus.Error("No services for " + productShortName);
				}

				foreach (var service in services) {
					CreateFacts(sdFact, service);
				}

				// Set the title based on the results
				sdFact.Status = sdFact.GetStatusOfSdFactChecks();
				switch (sdFact.Status) {
					case SdFact.Enums.Status.Ok:
						sdFact.Fact = "The " + ProductTitle + " drivers and services are running";
						break;
					case SdFact.Enums.Status.ErrorNoData:
						sdFact.Fact = NoDataTitle;
						break;
					default:
						sdFact.Fact = "The " + ProductTitle + " drivers and services are not running";
						break;
				}
				return FactStatus.Ok();
			}
		}

		private void CreateFacts(SdFactCache sdFact, SdServiceStatus service) {
			var service1 = new SdFactCheckCache();

			// A service that is not installed gets only its install check; running, exit code and
			// names are skipped.
			if (IsServiceInstalled(sdFact, service, service1)) return;

			// Test the current state
			AddIsRunningCheck(service, service1);

			// Test the exit code
			if (!service.IsRunning) {
				// The exit code is only reported for stopped services, since it is not checked
				// while running.
				AddExitCodeTest(service, service1);
			}

			// Start mode
			service1.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Information, $"Start mode is set to '{service.StartMode}'"));

			// Name
			service1.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Information, "Name is '" + service.ServiceName + "'"));
			service1.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Information, "Display name is '" + service.DisplayName + "'"));

			// Set the title based on the results
			service1.Status = service1.GetStatusOfSdFactChecks();
			// The display name is preferred for the title; the service name is used only when the
			// display name is empty.
			service1.Fact = CreateServiceFactStr(service.DisplayName, service.ServiceName, service1.Status);
			sdFact.SdFactChecks.Add(service1);
		}

		private bool IsServiceInstalled(SdFactCache sdFact, SdServiceStatus service, SdFactCheckCache factCheck) {
			// Optional services report Information instead of Error, so they do not make the
			// overall fact fail.
			if (!service.IsInstalled) {
				// Set the title based on the results
				if (service.IsOptional) {
					factCheck.Status = SdFact.Enums.Status.Information;
					factCheck.Fact = "Optional '" + service.DisplayName + "' is not installed";
				}
				else {
					factCheck.Status = SdFact.Enums.Status.Error;
					factCheck.Fact = "'" + service.DisplayName + "' is not installed";
				}
				sdFact.SdFactChecks.Add(factCheck);
				return true;
			}

			// Added to the child list, not the parent, because the caller still adds factCheck
			// once all checks are done.
			factCheck.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Ok, "Is installed"));
			return false;
		}

		private void AddIsRunningCheck(SdServiceStatus service, SdFactCheckCache sdFactCheck) {
			if (service.IsRunning) {
				sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Ok, "Is running"));
				return;
			}

			// Determine the error status of the service not being running. If the exit code is ok, then this is not an error
			SdFact.Enums.Status factStatus = service.IsExitCodeOk ? SdFact.Enums.Status.Ok : SdFact.Enums.Status.Error;
			
			// If it is not running, see if it is optional
			SdFactCheckCache fact = new SdFactCheckCache();
			// Optional overrides the exit-code result, so a stopped optional service is never
			// reported as an error here.
			if (service.IsOptional) {
				fact.Status = SdFact.Enums.Status.Information;
				fact.Fact = "An optional service is not running";
			}
			else {
				fact.Status = factStatus;
				fact.Fact = "Is not running";
			}
			sdFactCheck.SdFactChecks.Add(fact);
		}

		private void AddExitCodeTest(SdServiceStatus service, SdFactCheckCache sdFactCheck) {
			SdFactCheckCache fact = new SdFactCheckCache {
				Fact = $"Exit code is '{service.ExitCode}'",
				Status = service.IsExitCodeOk ? SdFact.Enums.Status.Ok : SdFact.Enums.Status.Error
			};
			sdFactCheck.SdFactChecks.Add(fact);
		}

		private string CreateServiceFactStr(string displayName, string serviceName, SdFact.Enums.Status status) {
			// Create a plain text message
			string name = displayName.IsNullOrEmpty() ? serviceName : displayName;
			switch (status) {
				case SdFact.Enums.Status.Ok:
					return "'" + name + "' is operating properly";
				// Warnings share the error wording; all other statuses, including ErrorNoData,
				// fall to the "unable to determine" text.
				case SdFact.Enums.Status.ErrorWarning: 
				case SdFact.Enums.Status.Error:
					return "'" + name + "' is not operating properly";
				default:
					return "Unable to determine the status of '" + name + "'";
			}
		}
	}
}
