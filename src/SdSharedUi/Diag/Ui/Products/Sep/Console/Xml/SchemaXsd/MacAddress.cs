// Missing piece: schema element MacAddress, a MAC address held as the element's text.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class MacAddress : Schema
    {
        [System.Xml.Serialization.XmlText]
        public string Value { get; set; }
    }
}
