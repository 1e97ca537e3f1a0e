// Missing piece: schema element RawIcmpv6, an ICMPv6 entry of a service trigger.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class RawIcmpv6 : Schema
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Icmpv6Type { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string Icmpv6Code { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool Incoming { get; set; }
    }
}
