/*
 * Holds the fixed address ranges the interface checks use, plus the messages they report. Each
 * unauthorised range pairs a CIDR block with a message format whose {0} takes the offending
 * address and {1} the range text, and with a status. ErrorHigh ranges also keep an address from
 * counting as routable, while ErrorLow ranges are only reported. All ranges are parsed once, when
 * the object is constructed.
 */
using System.Collections.Generic;
using Diag.Document;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection
{
    public class ValidIpChecker
    {
        public List<IpSubnetValidation> UnauthorisedIpv4Ranges { get; } = new List<IpSubnetValidation>();
        public List<IpSubnetValidation> UnauthorisedIpv6Ranges { get; } = new List<IpSubnetValidation>();
        public List<IpSubnet> LocalIpv6Ranges { get; } = new List<IpSubnet>();
        /// <summary>
        /// These tunnel ranges keep the default empty message and the ErrorNoData status.
        /// </summary>
        public IpSubnetValidation TunnelTeredo { get; } = new IpSubnetValidation("2001::/32");
        public IpSubnetValidation Tunnel6to4 { get; } = new IpSubnetValidation("2002::/16");
        public IpSubnet Ipv6LinkLocal { get; }

        public ValidIpChecker()
        {
            // List order matters: the IPv4 checks use the first range that contains an address, so
            // each address yields at most one result.
            UnauthorisedIpv4Ranges.Add(new IpSubnetValidation(
                "0.0.0.0/8",
                ValidIpCheckerStrings.INVALID_NETWORK_LT,
                Status.ErrorHigh));
            UnauthorisedIpv4Ranges.Add(new IpSubnetValidation(
                "127.0.0.0/8",
                ValidIpCheckerStrings.INVALID_NETWORK_LT,
                Status.ErrorHigh));
            UnauthorisedIpv4Ranges.Add(new IpSubnetValidation(
                "192.0.0.0/29",
                ValidIpCheckerStrings.RESERVED_NETWORK_LT,
                Status.ErrorHigh));
            UnauthorisedIpv4Ranges.Add(new IpSubnetValidation(
                "192.88.99.0/24",
                ValidIpCheckerStrings.RESERVED_NETWORK_LT,
                Status.ErrorHigh));
            // A /3 prefix keeps only the top three bits: mask = ~(255 >> 3) = 224, so any first
            // byte from 224 to 255 falls in this ErrorHigh range.
            UnauthorisedIpv4Ranges.Add(new IpSubnetValidation(
                "224.0.0.0/3",
                ValidIpCheckerStrings.INVALID_NETWORK_LT,
                Status.ErrorHigh));
            // From here on the ranges are ErrorLow, so an address in them is reported but can
            // still pass as a routable IPv4 address.
            UnauthorisedIpv4Ranges.Add(new IpSubnetValidation(
                "192.0.2.0/24",
                ValidIpCheckerStrings.RESERVED_EXAMPLE_LT,
                Status.ErrorLow));
            UnauthorisedIpv4Ranges.Add(new IpSubnetValidation(
                "198.18.0.0/15",
                ValidIpCheckerStrings.RESERVED_TESTING_LT,
                Status.ErrorLow));
            UnauthorisedIpv4Ranges.Add(new IpSubnetValidation(
                "198.51.100.0/24",
                ValidIpCheckerStrings.RESERVED_EXAMPLE_LT,
                Status.ErrorLow));
            UnauthorisedIpv4Ranges.Add(new IpSubnetValidation(
                "203.0.113.0/24",
                ValidIpCheckerStrings.RESERVED_EXAMPLE_LT,
                Status.ErrorLow));


            // Every IPv6 range is ErrorLow; the IPv6 check only reports matches.
            UnauthorisedIpv6Ranges.Add(new IpSubnetValidation(
                "100::/64",
                ValidIpCheckerStrings.INVALID_NETWORK_LT,
                Status.ErrorLow));
            UnauthorisedIpv6Ranges.Add(new IpSubnetValidation(
                "2001:db8::/32",
                ValidIpCheckerStrings.RESERVED_EXAMPLE_LT,
                Status.ErrorLow));
            UnauthorisedIpv6Ranges.Add(new IpSubnetValidation(
                "100::/64",
                ValidIpCheckerStrings.INVALID_NETWORK_LT,
                Status.ErrorLow));

            // The link-local range is kept both as its own property and as the first entry of
            // LocalIpv6Ranges; for /10 the first byte is compared whole and the top two bits of
            // the second through mask 192.
            Ipv6LinkLocal = new IpSubnet("fe80::/10");
            LocalIpv6Ranges.Add(Ipv6LinkLocal);
            LocalIpv6Ranges.Add(new IpSubnet("::1/128"));
            LocalIpv6Ranges.Add(new IpSubnet("fec0::/10"));
            LocalIpv6Ranges.Add(new IpSubnet("fc00::/7"));
        }
    }

    /// <summary>
    ///     Resource strings to preserve displays
    /// </summary>
    internal class ValidIpCheckerStrings
    {
        /// <summary>
        /// These take the address as {0} and the range as {1}, as the range checks pass them; the
        /// strings after RESERVED_TESTING_LT have no placeholders.
        /// </summary>
        public const string INVALID_NETWORK_LT = "IP address {0} is incorrect: Invalid network {1}";
        public const string RESERVED_NETWORK_LT = "IP address {0} is incorrect: Reserved network {1}";

        public const string RESERVED_EXAMPLE_LT =
            "IP address {0} is incorrect: Network {1} is reserved for use as an example";

        public const string RESERVED_TESTING_LT = "IP address {0} is incorrect: Network {1} is reserved for testing";
        public const string NoRoutableIPv4_LT = "None of your interfaces have a valid IPv4 address.";

        public const string DhcpNotResponding_LT =
            "Your interfaces are configured for DHCP, but no DHCP servers are responding.";

        public const string HasRoutableIPv4_LT = "At least one of your interfaces has a valid IPv4 address.";
        public const string NoRoutableIPv6_LT = "None of your interfaces have a valid IPv6 global address.";
        public const string HasRoutableIPv6_LT = "At least one of your interfaces has a valid IPv6 global address.";
        public const string NoIPv4Gateway_LT = "No valid IPv4 default gateway found.";
        public const string HasIPv4Gateway_LT = "At least one of your IPv4 default gateways is valid.";
        public const string NoIPv6Gateway_LT = "No valid IPv6 default gateway found.";
        public const string HasIPv6Gateway_LT = "At least one of your IPv6 default gateways is valid.";
    }
}
