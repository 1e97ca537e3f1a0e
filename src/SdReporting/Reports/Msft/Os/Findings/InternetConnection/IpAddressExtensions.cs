/*
 * Byte-wise subnet arithmetic on IPAddress, used to get network and broadcast addresses and to
 * compare two addresses under one mask.
 */
using System;
using System.Net;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection;

internal static class IpAddressExtensions
{
    public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress subnetMask)
    {
        byte[] broadcastAddress = address.GetAddressBytes();
        byte[] ipAdressBytes = subnetMask.GetAddressBytes();

        // Mixing a 4-byte IPv4 value with a 16-byte IPv6 value throws here instead of combining
        // bytes that do not line up.
        if (broadcastAddress.Length != ipAdressBytes.Length)
            throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

        byte[] actualNumber = new byte[broadcastAddress.Length];

        for (int i = 0; i < actualNumber.Length; i++)
            actualNumber[i] = (byte)(broadcastAddress[i] | ~(ipAdressBytes[i]));

        return new IPAddress(actualNumber);
    }

    public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
    {
        byte[] ipAdressBytes = address.GetAddressBytes();
        byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

        if (ipAdressBytes.Length != subnetMaskBytes.Length)
            throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

        byte[] broadcastAddress = new byte[ipAdressBytes.Length];

        for (int i = 0; i < broadcastAddress.Length; i++)
            broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));

        return new IPAddress(broadcastAddress);
    }

    public static bool IsInSameSubnet(this IPAddress address2, IPAddress address, IPAddress subnetMask)
    {
        IPAddress network1 = address.GetNetworkAddress(subnetMask);
        IPAddress network2 = address2.GetNetworkAddress(subnetMask);

        return network1.Equals(network2);
    }
}
