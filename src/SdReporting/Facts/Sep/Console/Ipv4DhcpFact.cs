/*
 * Flags every network adapter that has IPv4 DHCP enabled, adding one check per adapter: Error when
 * enabled, Ok when disabled. The fact's status is aggregated from those checks and mapped to one
 * of three sentences.
 */
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Enums = Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Facts.Sep.Console
{
    /// <summary>
    /// The Ipv4DHCP fact creator.
    /// </summary>
    public class Ipv4DhcpFact : FactCreator
    {/// <summary>
     /// Gets or sets the Id.
     /// </summary>
     /// <value>The Id.</value>
        public override string Id => "Ipv4DhcpFact";

        protected override string NoDataTitle => $"Unable to determine the nic's IPv4 DHCP state";

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            // The impact and recommendation are set before the data is read, so they appear
            // whatever the outcome.
            sdFact.Impact = ProductTitle + " requires a static IP address";
            sdFact.Recommendation = "Switch to a static IPv4 address as a Dynamic IPv4 address configuration is not supported or recommended.";
            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                foreach (var netNic in dbReader.All<NetNic>())
                {
                    // Each adapter is checked on its own, so a single DHCP adapter is enough to
                    // turn the aggregate away from Ok.
                    var status = netNic.IsIp4DhcpEnabled ? Enums.Status.Error : Enums.Status.Ok;
                    var enabled = netNic.IsIp4DhcpEnabled ? "enabled" : "disabled";
                    sdFact.SdFactChecks.Add(new SdFactCheckCache(status, netNic.Name + "'s IPv4 DHCP is " + enabled + "."));
                }
            }
            // Aggregated after the reader is disposed, because only the checks already added are
            // needed.
            sdFact.Status = sdFact.GetStatusOfSdFactChecks();
            switch (sdFact.Status)
            {
                case Enums.Status.Ok:
                    sdFact.Fact = "The network adapters with IPv4 are not using DHCP";
                    break;
                case Enums.Status.ErrorNoData:
                    sdFact.Fact = NoDataTitle;
                    break;
                default:
                    sdFact.Fact = "The network adapters with IPv4 are using DHCP";
                    break;
            }
            return FactStatus.Ok();
        }
    }
}
