// Missing piece: schema element RawIcmp, an ICMP entry of a service trigger.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class RawIcmp : Schema
    {
        [System.Xml.Serialization.XmlAttribute]
        public string IcmpType { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string IcmpCode { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool Incoming { get; set; }
    }
}
