// Missing piece: schema element FwNetworkInterfaceTrigger, the network adapters a rule applies to, by reference.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwNetworkInterfaceTrigger : Schema
    {
        [System.Xml.Serialization.XmlElement("ObjReference", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference { get; set; }
    }
}
