// Missing piece: schema element Ipv6Range, an address range from Start to End.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class Ipv6Range : Schema
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Start { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string End { get; set; }
    }
}
