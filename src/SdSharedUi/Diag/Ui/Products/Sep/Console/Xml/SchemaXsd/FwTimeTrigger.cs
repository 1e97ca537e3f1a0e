// Missing piece: schema element FwTimeTrigger, the times a rule applies.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwTimeTrigger : Schema
    {
        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SoTimeContainer SoTimeContainer { get; set; }
    }
}
