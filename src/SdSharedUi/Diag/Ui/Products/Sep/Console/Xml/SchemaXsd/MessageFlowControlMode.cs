// Missing piece: schema enumeration MessageFlowControlMode, the value type of MessageFlowControl.Mode (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum MessageFlowControlMode
    {
    }
}
