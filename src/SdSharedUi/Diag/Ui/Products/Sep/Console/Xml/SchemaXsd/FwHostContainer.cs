// Missing piece: schema element FwHostContainer, the hosts of a host trigger by kind.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    /// <summary>
    /// Groups a host trigger's entries by kind: each child element is matched by its unqualified
    /// name and added to the array of that kind. A container with two DnsHost elements and one
    /// IpRange yields a two-entry DnsHost array and a one-entry IpRange array, and the order
    /// between different kinds is not kept.
    /// </summary>
    [System.Serializable]
    public class FwHostContainer : Schema
    {
        [System.Xml.Serialization.XmlElement("DnsDomain", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DnsDomain[] DnsDomain { get; set; }

        [System.Xml.Serialization.XmlElement("DnsHost", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DnsHost[] DnsHost { get; set; }

        [System.Xml.Serialization.XmlElement("IpAddress", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IpAddress[] IpAddress { get; set; }

        [System.Xml.Serialization.XmlElement("IpRange", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IpRange[] IpRange { get; set; }

        [System.Xml.Serialization.XmlElement("Ipv6Address", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Ipv6Address[] Ipv6Address { get; set; }

        [System.Xml.Serialization.XmlElement("Ipv6Range", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Ipv6Range[] Ipv6Range { get; set; }

        /// <summary>
        /// LocalSubnet is a single element, not an array, so one instance is held rather than a
        /// list.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LocalSubnet LocalSubnet { get; set; }

        [System.Xml.Serialization.XmlElement("MacAddress", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MacAddress[] MacAddress { get; set; }
    }
}
