// Missing piece: schema enumeration NetworkACLDefaultMode, the value type of NetworkACL.DefaultMode (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum NetworkACLDefaultMode
    {
    }
}
