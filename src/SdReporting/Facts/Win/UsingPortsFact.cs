/*
 * Checks whether each port configured for the product is held by the product's own executable,
 * using the collected connection and process records. OnExecute loads the NetProductUsePort rows
 * for ProductShortName, CreateFact adds one check per port, and the combined status of those
 * checks picks the fact title. A port with no matching connection is an Error unless it is
 * optional.
 */
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Realms;
using System;
using System.Linq;
using System.Text;

namespace Diag.Facts.Win {
	/// <summary>
	/// Creates an fact for a ports. This is really only needed on servers.
	/// </summary>
	public class UsingPortsFact : FactCreator {
		/// <summary>
		/// Fact ID
		/// </summary>
		public override string Id => "Ports";

		protected override string NoDataTitle => "Unable to determine the status of the " + ProductTitle + " ports";

		protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact) {
			using (var dbReader = sdFile.DbFile.GetDbReader()) {
				var products = dbReader.All<NetProductUsePort>().Filter("ProductShortNameStr == $0", ProductShortName.ToString());
				// When the product has no configured ports, the fact is no data and the caller
				// gets an Error status. A failed port check, by contrast, still returns Ok.
				if (!products.Any()) {
					SetNoData(sdFact);
					return FactStatus.Error($"No ports for {ProductShortName}");
				}

				foreach (var service in products) {
					CreateFact(sdFact, dbReader, service);
				}

				// Set the title based on the results
				sdFact.Status = sdFact.GetStatusOfSdFactChecks();
				switch (sdFact.Status) {
					case SdFact.Enums.Status.Ok:
						sdFact.Fact = "The " + ProductTitle + " is using its configured ports";
						break;
					case SdFact.Enums.Status.ErrorNoData:
						sdFact.Fact = NoDataTitle;
						break;
					default:
						sdFact.Fact = "The " + ProductTitle + " is not using its configured ports";
						break;
				}
				return FactStatus.Ok();
			}
		}

		private void CreateFact(SdFactCache sdFact, Database.IDbReader dbReader, NetProductUsePort port) {
			string optionalStr = port.IsOptional ? "optional configured" : "configured";

			// A connection must match both the local port number and the protocol, so the same
			// port number on another protocol does not count.
			var connections = dbReader.All<NetConnection>().Filter($"LocalPort == '{port.Port}'").Where(p => p.Protocol == port.PortType).ToList();
			if (connections.Count == 0) {
				var status = port.IsOptional ? SdFact.Enums.Status.Information : SdFact.Enums.Status.Error;
				sdFact.SdFactChecks.Add(new SdFactCheckCache(status, $"No application is using {port.PortName} ({port.OwningExe})'s {optionalStr} port {port.Port}."));
				return;
			}

			// Keep connections that are not listening to us
			var badExes = new StringBuilder();
			foreach (NetConnection net in connections) {
				// Get the process
				WinProcess process = dbReader.Find<WinProcess>(net.ProcessId);
				// A connection whose process record is missing is skipped and adds no name to the
				// list of other executables.
				if (process == null) continue;

				// Compare exe names, if the same, then we are good to go
				if (!string.Equals(port.OwningExe, process.ProcessName, StringComparison.CurrentCultureIgnoreCase)) {
					badExes.AppendDelimited(process.ProcessName, ", ");
					continue;
				}

				sdFact.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Ok, $"{port.PortName} ({port.OwningExe}) is using its configured {port.PortType} port {port.Port} with a state of '{net.State}'"));
				return;
			}

			sdFact.SdFactChecks.Add(new SdFactCheckCache(SdFact.Enums.Status.Error, $"{badExes} is using {port.PortName} ({port.OwningExe})'s {optionalStr} port {port.Port}."));
		}
	}
}
