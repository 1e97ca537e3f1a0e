// Missing piece: schema enumeration OpActionAction, the value type of OpAction.Action (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum OpActionAction
    {
    }
}
