// Missing piece: schema element IpAddress, an IP address held as the element's text.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class IpAddress : Schema
    {
        [System.Xml.Serialization.XmlText]
        public string Value { get; set; }
    }
}
