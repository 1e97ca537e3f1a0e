/*
 * Classifies IP addresses by their role and connections by TCP or UDP over IPv4 or IPv6.
 */
namespace Diag.Database.Models.Network
{
    public enum IpType
    {
        DNS = 0,
        DHCP = 1,
        Gateway = 2,
        NicIP = 3,
        Wins = 4,
    }

    public enum Protocol
    {
        TCP = 0,
        UDP = 1,
        TCPv6 = 2,
        UDPv6 = 3,
    }
}
