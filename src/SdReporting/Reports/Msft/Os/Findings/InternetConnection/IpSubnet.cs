/*
 * Tests whether an IPv4 or IPv6 address lies inside a CIDR range by comparing the leading prefix
 * bits of the raw address bytes.
 */
using System;
using System.Net;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection
{
    /// <summary>
    /// Parses a CIDR network string into a <see cref="System.Net.IPAddress"/> and
    /// prefix length integer, suitable for the <see cref="Contains(string)"/>
    /// method which returns true if the provided IP is within this (CIDR) subnet.
    /// </summary>
    public class IpSubnet
    {
        private readonly byte[] _address;
        private readonly int    _prefixLength;

        public IpSubnet(string value)
        {
            if( value == null ) {
                throw new ArgumentNullException("value");
            }

            string[] network = value.Split('/');

            if( network.Length != 2 ) {
                throw new ArgumentException("Invalid CIDR notation.", "value");
            }

            _address      = IPAddress.Parse(network[0]).GetAddressBytes();
            // A prefix longer than the address, such as /33 for IPv4, makes Contains run past the
            // last byte and throw.
            _prefixLength = Convert.ToInt32(network[1], 10);
        }

        public bool Contains(string address)
        {
            return Contains(IPAddress.Parse(address).GetAddressBytes());
        }

        public bool Contains(byte[] address)
        {
            if( address == null ) {
                throw new ArgumentNullException("address");
            }

            // An IPv4 address never matches an IPv6 range, or the reverse, because their byte
            // counts differ.
            if( address.Length != _address.Length ) {
                return false;
            }

            int i = 0;
            int p = _prefixLength;

            while( p >= 8 ) {
                if( address[i] != _address[i] ) {
                    return false;
                }
                ++i;
                p -= 8;
            }
            if( p > 0 ) {
                int mask = (byte)~(255 >> p);
                if( (address[i] & mask) != (_address[i] & mask) ) {
                    return false;
                }
            }
            return true;
        }
    }
}
