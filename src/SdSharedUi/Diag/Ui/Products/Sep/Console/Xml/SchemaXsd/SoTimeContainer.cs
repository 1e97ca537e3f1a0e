// Missing piece: schema element SoTimeContainer, the time entries of a time trigger.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SoTimeContainer : Schema
    {
        [System.Xml.Serialization.XmlElement("SoTime", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SoTime[] SoTime { get; set; }
    }
}
