/*
 * Pairs a parsed CIDR range with the message format and status reported when an address falls
 * inside it, keeping the range text in AddressRange for that message.
 */
using Diag.Document;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection
{
    public class IpSubnetValidation : IpSubnet
    {
        public string ValidationFailMessage { get; set; }
        public Status ValidationStatus { get; set; }
        public string AddressRange { get; set; }

        public IpSubnetValidation(string value, string validationFailMessage = "", Status validationStatus = Status.ErrorNoData) : base(value)
        {
            ValidationFailMessage = validationFailMessage;
            ValidationStatus = validationStatus;
            AddressRange = value;
        }
    }
}
