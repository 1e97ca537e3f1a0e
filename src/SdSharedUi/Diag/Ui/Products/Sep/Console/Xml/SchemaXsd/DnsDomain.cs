// Missing piece: schema element DnsDomain, a DNS domain held as the element's text.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class DnsDomain : Schema
    {
        [System.Xml.Serialization.XmlText]
        public string Value { get; set; }
    }
}
