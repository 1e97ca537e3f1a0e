// Missing piece: schema element Ipv6Address, an IPv6 address held as the element's text.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class Ipv6Address : Schema
    {
        [System.Xml.Serialization.XmlText]
        public string Value { get; set; }
    }
}
