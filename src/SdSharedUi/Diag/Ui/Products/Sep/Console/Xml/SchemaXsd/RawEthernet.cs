// Missing piece: schema element RawEthernet, an Ethernet protocol entry of a service trigger.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class RawEthernet : Schema
    {
        [System.Xml.Serialization.XmlAttribute]
        public string ProtocolNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool Incoming { get; set; }
    }
}
