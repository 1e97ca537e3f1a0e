// Missing piece: schema enumeration InheritanceMode, the value type of Inheritance.Mode (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum InheritanceMode
    {
    }
}
