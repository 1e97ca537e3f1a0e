// Missing piece: schema element DnsHost, a DNS host name held as the element's text.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class DnsHost : Schema
    {
        [System.Xml.Serialization.XmlText]
        public string Value { get; set; }
    }
}
