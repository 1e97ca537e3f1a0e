// Missing piece: schema element RawTcp, a TCP entry of a service trigger by ports.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class RawTcp : Schema
    {
        [System.Xml.Serialization.XmlAttribute]
        public string LocalPort { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string RemotePort { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string SourcePort { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string DestinationPort { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool IncomingCall { get; set; }
    }
}
