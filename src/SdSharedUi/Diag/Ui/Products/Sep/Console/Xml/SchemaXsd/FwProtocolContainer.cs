// Missing piece: schema element FwProtocolContainer, the protocol entries of a service trigger by kind.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    /// <summary>
    /// Holds a service trigger's protocol entries split by kind; every Raw* child element is
    /// matched by its unqualified name and added to the array of that kind, so interleaved RawTcp
    /// and RawUdp elements end up in two separate arrays.
    /// </summary>
    [System.Serializable]
    public class FwProtocolContainer : Schema
    {
        [System.Xml.Serialization.XmlElement("RawEthernet", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RawEthernet[] RawEthernet { get; set; }

        [System.Xml.Serialization.XmlElement("RawIcmp", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RawIcmp[] RawIcmp { get; set; }

        /// <summary>
        /// RawIcmpv6 has its own element name and array apart from RawIcmp, so ICMPv6 entries never
        /// land in RawIcmp.
        /// </summary>
        [System.Xml.Serialization.XmlElement("RawIcmpv6", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RawIcmpv6[] RawIcmpv6 { get; set; }

        [System.Xml.Serialization.XmlElement("RawIp", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RawIp[] RawIp { get; set; }

        [System.Xml.Serialization.XmlElement("RawTcp", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RawTcp[] RawTcp { get; set; }

        [System.Xml.Serialization.XmlElement("RawUdp", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RawUdp[] RawUdp { get; set; }
    }
}
