// Missing piece: schema element RawIp, an IP protocol entry of a service trigger.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class RawIp : Schema
    {
        [System.Xml.Serialization.XmlAttribute]
        public string ProtocolNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool FollowingFragment { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool Incoming { get; set; }
    }
}
